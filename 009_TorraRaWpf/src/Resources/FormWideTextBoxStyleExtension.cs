/*
 * Markup extension that resolves the wide text box style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormWideTextBoxStyleExtension : DynamicResourceExtension
{
    public FormWideTextBoxStyleExtension() : base(Styles.WideTextBoxKey)
    {
    }
}
