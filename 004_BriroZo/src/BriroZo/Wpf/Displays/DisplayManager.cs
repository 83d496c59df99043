/*
 * Keeps a string key that describes the current monitor layout and raises an event whenever
 * Windows reports a display settings change. The key is built by starting at the primary screen
 * and walking outward to screens whose edges touch exactly, recording each screen's size and its
 * neighbours by side. Screens that cannot be reached this way from the primary are left out. The
 * static constructor computes the first key, subscribes to the system event and unsubscribes on
 * application exit, so a WPF Application must be current when the class is first used.
 */
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BriroZo.Wpf.Displays;

public static class DisplayManager
{
	static DisplayManager()
	{
		CurrentDisplayArrangementKey = GetCurrentDisplayArrangementKey();
		SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
		System.Windows.Application.Current.Exit += Application_Exit;
	}
	
	public delegate void DisplayArrangementChangedEventHandler(string arrangementKey);
	public static event DisplayArrangementChangedEventHandler? DisplayArrangementChanged;
	
	public static string CurrentDisplayArrangementKey { get; private set; }
	
	private static void SystemEvents_DisplaySettingsChanged(object? sender, EventArgs e)
	{
		CurrentDisplayArrangementKey = GetCurrentDisplayArrangementKey();
		// Subscribers receive the freshly computed key, which may equal the previous one when only
		// non-layout settings changed.
		DisplayArrangementChanged?.Invoke(CurrentDisplayArrangementKey);
	}
	
	private static void Application_Exit(object sender, ExitEventArgs e)
	{
		SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
	}
	
	private static string GetCurrentDisplayArrangementKey()
	{
		Screen primaryScreen = Screen.PrimaryScreen;
		List<Screen> unassociatedScreens = Screen.AllScreens.Except([primaryScreen]).ToList();
		return GetArrangementKeyForScreen(primaryScreen, unassociatedScreens);
	}
	
	private static string GetArrangementKeyForScreen(Screen currentScreen, List<Screen> unassociatedScreens)
	{
		// Matches need an exact shared edge, so offset or overlapping screens are not linked. Each
		// side's matches are removed from the shared list before the next side is checked and
		// before recursion, so every screen is claimed once, by the first side found.
		List<Screen> screensToLeft = unassociatedScreens.Where(s => s.Bounds.Right == currentScreen.Bounds.Left).ToList();
		unassociatedScreens.RemoveMany(screensToLeft);
		List<Screen> screensToTop = unassociatedScreens.Where(s => s.Bounds.Bottom == currentScreen.Bounds.Top).ToList();
		unassociatedScreens.RemoveMany(screensToTop);
		List<Screen> screensToRight = unassociatedScreens.Where(s => s.Bounds.Left == currentScreen.Bounds.Right).ToList();
		unassociatedScreens.RemoveMany(screensToRight);
		List<Screen> screensToBottom = unassociatedScreens.Where(s => s.Bounds.Top == currentScreen.Bounds.Bottom).ToList();
		unassociatedScreens.RemoveMany(screensToBottom);
		
		// Recursion passes the same list, so screens claimed deeper in the walk are gone for later
		// siblings. Example: two 1920x1080 screens with the second on the right give
		// "[1920,1080,R([1920,1080])]".
		string? leftScreensString = screensToLeft.Count > 0 ? $",L({string.Join(",", screensToLeft.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens)))})" : null;
		string? topScreensString = screensToTop.Count > 0 ? $",TProgressReport({string.Join(",", screensToTop.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens)))})" : null;
		string? rightScreensString = screensToRight.Count > 0 ? $",R({string.Join(",", screensToRight.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens)))})" : null;
		string? bottomScreensString = screensToBottom.Count > 0 ? $",B({string.Join(",", screensToBottom.Select(s => GetArrangementKeyForScreen(s, unassociatedScreens)))})" : null;
		
		return $"[{currentScreen.Bounds.Width},{currentScreen.Bounds.Height}{leftScreensString}{topScreensString}{rightScreensString}{bottomScreensString}]";
	}
	
	public static void EnsureWindowPlacementIsValid(Window window)
	{
	}
}
