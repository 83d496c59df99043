/*
 * Markup extension that resolves the form field style dynamically at runtime.
 */
using System.Windows;

namespace TorraRa.Wpf.Resources;

public class FormFieldStyleExtension : DynamicResourceExtension
{
    public FormFieldStyleExtension() : base(Styles.FormFieldKey)
    {
    }
}
