/*
 * Selects text in a TextBox when it gains focus, set per box by the attached Mode: the caret moves
 * to the start, or all text is selected. Mode_Changed hooks the mouse and focus handlers. A
 * focusing mouse click is handled first in PreviewMouseDown. It can leave a static marker that
 * tells the following GotFocus to keep the caret where the user clicked instead of applying the
 * mode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

public static class SelectOnFocus
{
    public enum SelectionMode
    {
        Disabled,
        Beginning,
        All
    }

    public static readonly DependencyProperty ModeProperty =
        DependencyProperty.RegisterAttached("Mode", typeof(SelectionMode), typeof(SelectOnFocus),
            new FrameworkPropertyMetadata(SelectionMode.Disabled, Mode_Changed));

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static SelectionMode GetMode(TextBox textBox) =>
        (SelectionMode)textBox.GetValue(ModeProperty);

    public static void SetMode(TextBox textBox, SelectionMode value) =>
        textBox.SetValue(ModeProperty, value);

    private static void Mode_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        TextBox textBox = (TextBox)sender;
        if ((SelectionMode)e.NewValue != SelectionMode.Disabled)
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

    public static readonly DependencyProperty IgnoreClicksProperty =
        DependencyProperty.RegisterAttached("IgnoreClicks", typeof(bool), typeof(SelectOnFocus),
            new FrameworkPropertyMetadata(true));

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static bool GetIgnoreClicks(TextBox textBox) =>
        (bool)textBox.GetValue(IgnoreClicksProperty);

    public static void SetIgnoreClicks(TextBox obj, bool value) =>
        obj.SetValue(IgnoreClicksProperty, value);

    /// <summary>
    /// Shared by all boxes. A focusing click sets it when IgnoreClicks is true, and the next
    /// GotFocus on any box clears it.
    /// </summary>
    private static TextBox? textBoxToIgnore;

    private static void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        TextBox textBox = (TextBox)sender;

        // Only clicks that bring focus into the box are touched; clicks inside a box that already
        // has focus keep their normal behaviour.
        if (textBox.IsKeyboardFocusWithin || !textBox.Focusable)
            return;

        if (GetIgnoreClicks(textBox))
        {
            // With snapToText, the nearest character index is returned even when the click does
            // not land exactly on a character.
            int clickIndex = textBox.GetCharacterIndexFromPoint(e.GetPosition(textBox), snapToText: true);
            textBox.Select(clickIndex, 0);
            textBoxToIgnore = textBox;
            return;
        }

        if (GetMode(textBox) == SelectionMode.All)
        {
            // Focusing here and marking the event handled stops the default mouse-down from
            // placing the caret and undoing the SelectAll done in GotFocus.
            textBox.Focus();
            e.Handled = true;
        }
    }

    private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        if (textBoxToIgnore is not null)
        {
            textBoxToIgnore = null;
            return;
        }

        TextBox textBox = (TextBox)sender;
        SelectionMode mode = GetMode(textBox);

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

        // Needed for larger text boxes;
        int line = textBox.GetLineIndexFromCharacterIndex(textBox.CaretIndex);
        // A negative index means no line was found, so scrolling is skipped.
        if (line >= 0)
            textBox.ScrollToLine(line);
    }
}
