/*
 * Returns the first open window of the current application that contains keyboard focus, or null
 * if no window does.
 */
using System.Windows;

namespace BriroZo.Wpf;

public static class WindowHelper
{
	public static Window?
	GetFocusedWindow()
	=>
	Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsKeyboardFocusWithin);
}
