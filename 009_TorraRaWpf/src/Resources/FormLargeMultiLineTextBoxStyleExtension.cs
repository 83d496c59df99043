/*
 * Markup extension that resolves the large multi-line text box style dynamically.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormLargeMultiLineTextBoxStyleExtension : DynamicResourceExtension
{
    public FormLargeMultiLineTextBoxStyleExtension() : base(Styles.LargeMultiLineTextBoxKey)
    {
    }
}
