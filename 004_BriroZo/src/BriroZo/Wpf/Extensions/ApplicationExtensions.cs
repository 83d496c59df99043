/*
 * Returns the application's one active window, or null if none is active; SingleOrDefault throws
 * if more than one is.
 */
using System.Linq;
using System.Windows;

namespace BriroZo.Wpf.Extensions;

public static class ApplicationExtensions
{
    public static Window? GetActiveWindow(this Application application) =>
        application.Windows.OfType<Window>().SingleOrDefault(window => window.IsActive);
}
