/*
 * Extension form of PageBase.GetPageContext, so any FrameworkElement can call
 * element.GetPageContext().
 */
using TorraRa.Model;

using TorraRa.Wpf.Pages;

using System.Windows;

public static class FrameworkElementExtensions
{
    public static Context GetPageContext(this FrameworkElement frameworkElement) => PageBase.GetPageContext(frameworkElement);
}
