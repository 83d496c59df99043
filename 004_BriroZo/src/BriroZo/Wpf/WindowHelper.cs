/*
 * Returns the first application window whose content holds keyboard focus, or null.
 */
using System.Windows;
using BriroZo.Windows;

namespace BriroZo.Wpf;

public static class WindowHelper
{
    public static Window? GetFocusedWindow()
    {
        return Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsKeyboardFocusWithin);
    }
}
