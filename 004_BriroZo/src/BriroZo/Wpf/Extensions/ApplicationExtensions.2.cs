/*
 * Returns the single active window among the application's windows, or null if none is active; two
 * active windows throw.
 */
namespace BriroZo.Wpf.Extensions;

public static class ApplicationExtensions
{
	public static Window? GetActiveWindow(this Application application)
		=> application.Windows.OfType<Window>().SingleOrDefault(window => window.IsActive);
}
