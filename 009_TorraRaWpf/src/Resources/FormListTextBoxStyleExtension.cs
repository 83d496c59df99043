/*
 * Markup extension that resolves the list text box style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormListTextBoxStyleExtension : DynamicResourceExtension
{
    public FormListTextBoxStyleExtension() : base(Styles.ListTextBoxKey)
    {
    }
}
