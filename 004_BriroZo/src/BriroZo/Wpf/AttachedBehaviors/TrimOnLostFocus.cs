/*
 * Trims leading and trailing whitespace from a TextBox's text whenever it loses focus, while the
 * attached Enabled property is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.AttachedBehaviors;

public static class TrimOnLostFocus
{
    public static readonly DependencyProperty EnabledProperty =
        DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(TrimOnLostFocus),
            new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static bool GetEnabled(TextBox textBox) =>
        (bool)textBox.GetValue(EnabledProperty);

    public static void SetEnabled(TextBox textBox, bool enabled) =>
        textBox.SetValue(EnabledProperty, enabled);

    private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        TextBox textBox = (TextBox)sender;
        bool enabled = (bool)e.NewValue;
        // Removing before adding keeps a single subscription even if Enabled is set to true more
        // than once; removing a handler that isn't attached does nothing.
        textBox.LostFocus -= TextBox_LostFocus;
        if (enabled)
            textBox.LostFocus += TextBox_LostFocus;
    }

    private static void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        TextBox textBox = (TextBox)sender;
        textBox.Text = textBox.Text.Trim();
    }
}
