/*
 * While Enabled is true, a TextBox loses leading and trailing whitespace when it loses focus; for
 * example "  ab c " becomes "ab c", and inner spaces stay.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Causes the Text property of a TextBox to be assigned
/// the result of Text.Trim() upon LostFocus.
/// </summary>
public static class TrimOnLostFocus
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(TrimOnLostFocus),
        new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static bool GetEnabled(TextBox textBox) => (bool)textBox.GetValue(EnabledProperty);
    public static void SetEnabled(TextBox textBox, bool enabled) => textBox.SetValue(EnabledProperty, enabled);

    private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        var textBox = (TextBox)sender;
        var newValue = (bool)e.NewValue;
        // Detaching and then reattaching keeps exactly one subscription, whatever the previous
        // value was.
        textBox.LostFocus -= TextBox_LostFocus;
        if (newValue)
            textBox.LostFocus += TextBox_LostFocus;
    }

    private static void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        var textBox = (TextBox)sender;
        // Trim removes whitespace at both ends only, so text made entirely of whitespace becomes
        // empty.
        textBox.Text = textBox.Text.Trim();
    }
}
