/*
 * Markup extension that resolves the text box style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormTextBoxStyleExtension : DynamicResourceExtension
{
    public FormTextBoxStyleExtension() : base(Styles.TextBoxKey)
    {
    }
}
