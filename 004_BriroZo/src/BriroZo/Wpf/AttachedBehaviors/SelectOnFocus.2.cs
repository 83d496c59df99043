/*
 * Applies a selection when a TextBox gains focus. Any Mode other than Disabled hooks
 * PreviewMouseDown and GotFocus, and GotFocus selects all text or moves the caret to the start,
 * then scrolls the caret's line into view. Mouse clicks that bring focus are filtered first in
 * PreviewMouseDown. With IgnoreClicks, which is true by default, the caret goes where the user
 * clicked and the next GotFocus is skipped through a static field.
 */
using BriroZo.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Selects all text in a TextBox (or moves to beginning of line) when the TextBox gets keyboard focus,
/// either via tabbing or (with Mode=All) clicking.
/// </summary>
public static class SelectOnFocus
{
    public enum SelectionMode
    {
        Disabled,
        Beginning,
        All,
    }

    public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached(
        "Mode",
        typeof(SelectionMode),
        typeof(SelectOnFocus),
        new FrameworkPropertyMetadata(SelectionMode.Disabled, Mode_Changed));

    /// <summary>
    /// Defaults to true, so unless it is cleared, clicking into a box keeps the caret at the click
    /// point even with Mode All.
    /// </summary>
    public static readonly DependencyProperty IgnoreClicksProperty = DependencyProperty.RegisterAttached(
        "IgnoreClicks",
        typeof(bool),
        typeof(SelectOnFocus),
        new FrameworkPropertyMetadata(true));

    /// <summary>
    /// Shared by every TextBox that uses this class and holds at most one box; the next GotFocus on
    /// any of them clears it.
    /// </summary>
    private static TextBox? textBoxToIgnore;

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static SelectionMode GetMode(TextBox textBox) => (SelectionMode)textBox.GetValue(ModeProperty);
    public static void SetMode(TextBox textBox, SelectionMode value) => textBox.SetValue(ModeProperty, value);

    private static void Mode_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        var textBox = (TextBox)sender;
        var mode = (SelectionMode)e.NewValue;
        if (mode != SelectionMode.Disabled)
        {
            textBox.PreviewMouseDown += TextBox_PreviewMouseDown;
            textBox.GotFocus += TextBox_GotFocus;
        }
        else
        {
            textBox.PreviewMouseDown -= TextBox_PreviewMouseDown;
            textBox.GotFocus -= TextBox_GotFocus;
        }
    }

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static bool GetIgnoreClicks(TextBox textBox) => (bool)textBox.GetValue(IgnoreClicksProperty);
    public static void SetIgnoreClicks(TextBox obj, bool value) => obj.SetValue(IgnoreClicksProperty, value);

    private static void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        var textBox = (TextBox)sender;
        // Clicks in a box that already holds focus, or that can't take focus, keep their default
        // handling.
        if (textBox.IsKeyboardFocusWithin || !textBox.Focusable)
            return;

        if (GetIgnoreClicks(textBox))
        {
            // With snapToText set to true, the call returns the nearest character index rather
            // than -1 when the point misses the text.
            var cursorPosition = textBox.GetCharacterIndexFromPoint(e.GetPosition(textBox), true);
            textBox.Select(cursorPosition, 0);
            textBoxToIgnore = textBox;
        }
        else if (GetMode(textBox) == SelectionMode.All)
        {
            // Focusing here and handling the press stops the default mouse handling from placing
            // the caret and undoing the SelectAll done in GotFocus.
            textBox.Focus();
            e.Handled = true;
        }
    }

    private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        if (textBoxToIgnore != null)
        {
            textBoxToIgnore = null;
            return;
        }
        var textBox = (TextBox)sender;
        var mode = GetMode(textBox);
        switch (mode)
        {
            case SelectionMode.All:
                textBox.SelectAll();
                break;

            case SelectionMode.Beginning:
                textBox.Select(0, 0);
                break;

            case SelectionMode.Disabled:
                return;
        }
        var index = textBox.GetLineIndexFromCharacterIndex(textBox.CaretIndex);
        if (index >= 0)
            textBox.ScrollToLine(index);
    }
}
