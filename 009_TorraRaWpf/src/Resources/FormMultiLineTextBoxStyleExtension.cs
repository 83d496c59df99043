/*
 * Markup extension that resolves the multi-line text box style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormMultiLineTextBoxStyleExtension : DynamicResourceExtension
{
    public FormMultiLineTextBoxStyleExtension() : base(Styles.MultiLineTextBoxKey)
    {
    }
}
