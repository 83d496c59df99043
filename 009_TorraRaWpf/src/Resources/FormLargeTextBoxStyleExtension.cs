/*
 * Markup extension that resolves the large text box style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormLargeTextBoxStyleExtension : DynamicResourceExtension
{
    public FormLargeTextBoxStyleExtension() : base(Styles.LargeTextBoxKey)
    {
    }
}
