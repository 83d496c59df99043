/*
 * While EscapeDismissesWindow is true, an Escape key press that reaches a window's KeyDown handler
 * closes that window with a false DialogResult and is marked handled.
 */
using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Causes the decorated window to close upon receiving
/// a key down event for the ESC key.
/// </summary>
public static class WindowBehaviors
{
    public static readonly DependencyProperty EscapeDismissesWindowProperty = DependencyProperty.RegisterAttached(
        "EscapeDismissesWindow",
        typeof(bool),
        typeof(WindowBehaviors),
        new FrameworkPropertyMetadata(false, EscapeDismissesWindow_Changed));

    [AttachedPropertyBrowsableForType(typeof(Window))]
    public static bool GetEscapeDismissesWindow(Window window) => (bool)window.GetValue(EscapeDismissesWindowProperty);
    public static void SetEscapeDismissesWindow(Window window, bool escapeDismissesWindow) => window.SetValue(EscapeDismissesWindowProperty, escapeDismissesWindow);

    private static void EscapeDismissesWindow_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not Window window)
            return;
        // Values that aren't bool are ignored; false detaches the handler.
        if (e.NewValue is bool newValue)
        {
            if (newValue)
                window.KeyDown += Window_KeyDown;
            else
                window.KeyDown -= Window_KeyDown;
        }
    }

    /// <summary>
    /// KeyDown bubbles up from the focused control, so a child that handles Escape itself keeps the
    /// window open.
    /// </summary>
    private static void Window_KeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not Window window)
            return;
        if (e.Key == Key.Escape)
        {
            e.Handled = true;
            // WPF allows DialogResult to be set only on a window shown with ShowDialog and throws
            // InvalidOperationException otherwise.
            window.DialogResult = false;
            window.Close();
        }
    }
}
