/*
 * Markup extension that resolves the dialog content border style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class DialogContentBorderStyleExtension : DynamicResourceExtension
{
    public DialogContentBorderStyleExtension() : base(Styles.DialogContentBorderStyleKey)
    {
    }
}
