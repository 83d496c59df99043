/*
 * While Enabled is true, the third rapid left click on a TextBoxBase selects all its text. Single
 * and double clicks are left to the control's own handling.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Causes a triple-left-click to select all text in the targeted
/// TextBoxBase-derived control.
/// </summary>
public static class TripleClickSelectsAll
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(TripleClickSelectsAll),
        new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(TextBoxBase))]
    public static bool GetEnabled(TextBoxBase textBoxBase) => (bool)textBoxBase.GetValue(EnabledProperty);
    public static void SetEnabled(TextBoxBase textBoxBase, bool value) => textBoxBase.SetValue(EnabledProperty, value);

    private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        var textBoxBase = (TextBoxBase)sender;
        var newValue = (bool)e.NewValue;
        // The tunneling preview event sees the press before the control itself processes it.
        if (newValue)
            textBoxBase.PreviewMouseLeftButtonDown += TextBoxBase_PreviewMouseLeftButtonDown;
        else
            textBoxBase.PreviewMouseLeftButtonDown -= TextBoxBase_PreviewMouseLeftButtonDown;
    }

    private static void TextBoxBase_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // ClickCount counts rapid presses, so counts of 1 and 2 return here. The event is not
        // marked handled, so the control still processes the third press too.
        if (e.ClickCount != 3)
            return;
        var textBoxBase = (TextBoxBase)sender;
        textBoxBase.SelectAll();
    }
}
