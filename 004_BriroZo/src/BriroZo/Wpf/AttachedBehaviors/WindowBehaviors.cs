/*
 * Lets the Escape key cancel a window. While the attached EscapeDismissesWindow is true, the
 * window's KeyDown handler marks Escape handled, sets DialogResult to false and closes the window.
 */
using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

public static class WindowBehaviors
{
    public static readonly DependencyProperty EscapeDismissesWindowProperty =
        DependencyProperty.RegisterAttached("EscapeDismissesWindow", typeof(bool), typeof(WindowBehaviors),
            new FrameworkPropertyMetadata(false, EscapeDismissesWindow_Changed));

    [AttachedPropertyBrowsableForType(typeof(Window))]
    public static bool GetEscapeDismissesWindow(Window window) =>
        (bool)window.GetValue(EscapeDismissesWindowProperty);

    public static void SetEscapeDismissesWindow(Window window, bool escapeDismissesWindow) =>
        window.SetValue(EscapeDismissesWindowProperty, escapeDismissesWindow);

    private static void EscapeDismissesWindow_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The pattern checks make the callback ignore targets that are not windows and values that
        // are not bool, instead of throwing.
        if (sender is not Window window)
            return;

        if (e.NewValue is not bool enabled)
            return;

        if (enabled)
            window.KeyDown += Window_KeyDown;
        else
            window.KeyDown -= Window_KeyDown;
    }

    private static void Window_KeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not Window window)
            return;

        if (e.Key == Key.Escape)
        {
            e.Handled = true;
            // Setting DialogResult is only allowed on a window shown with ShowDialog; otherwise
            // WPF throws InvalidOperationException.
            window.DialogResult = false;
            window.Close();
        }
    }
}
