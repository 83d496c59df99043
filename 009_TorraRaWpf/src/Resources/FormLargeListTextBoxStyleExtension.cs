/*
 * Markup extension that resolves the large list text box style dynamically.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormLargeListTextBoxStyleExtension : DynamicResourceExtension
{
    public FormLargeListTextBoxStyleExtension() : base(Styles.LargeListTextBoxKey)
    {
    }
}
