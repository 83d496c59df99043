namespace System.Windows;

using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Media;

using BriroZo.Wpf;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using BriroZo.Win32;


public static class WindowExtensions
{
	/// <summary>
	/// Width and Height are NaN for a window that sizes to its content, and they are returned as
	/// they are.
	/// </summary>
	public static Size GetSize(this Window window) => new Size(window.Width, window.Height);

	public static void SetSize(this Window window, Size size)
	{
		// Zero, NaN and the negative infinities of Size.Empty all fail this test and leave that
		// dimension unchanged.
		if (size.Width > 0)
		{
			window.Width = size.Width;
		}

		if (size.Height > 0)
		{
			window.Height = size.Height;
		}
	}

	public static void ForceLoad(this Window window)
	{
		WindowInteropHelper helper = new WindowInteropHelper(window);
		// This creates the Win32 handle without showing the window, so work that needs the handle
		// can run before Show.
		helper.EnsureHandle();
	}

	public static void RemoveWindowButtons(this Window window, WindowButtons windowButtons = WindowButtons.All)
	{
		IntPtr handle = new WindowInteropHelper(window).EnsureHandle();
		int style = User32.GetWindowLong(handle, User32.GWL_STYLE);

		if (windowButtons.HasFlag(WindowButtons.Maximize))
		{
			style &= ~User32.WS_MAXIMIZEBOX;
		}

		if (windowButtons.HasFlag(WindowButtons.Minimize))
		{
			style &= ~User32.WS_MINIMIZEBOX;
		}

		if (windowButtons.HasFlag(WindowButtons.Close))
		{
			// The close button has no style bit of its own, so removing it removes the whole
			// system menu.
			style &= ~User32.WS_SYSMENU;
		}

		User32.SetWindowLong(handle, User32.GWL_STYLE, style);
	}

	public static Point GetWindowOrigin(this Window window) => new Point(window.Left, window.Top);

	/// <summary>   Gets the window bounds in the virtual window system. </summary>
	/// <param name="window">   The window. </param>
	/// <returns>   The window bounds. </returns>
	public static Rect GetWindowBounds(this Window window) => new Rect(window.Left, window.Top, window.Width, window.Height);

	/// <summary>
	/// This uses ActualWidth and ActualHeight, which hold real values after layout even when Width
	/// and Height are NaN.
	/// </summary>
	public static Point GetWindowCenter(this Window window) => new Point(window.Left + window.ActualWidth / 2, window.Top + window.ActualHeight / 2);

	public static void BringToFront(this Window window)
	{
		window.Visibility = Visibility.Visible;
		if (window.WindowState == WindowState.Minimized)
		{
			window.WindowState = WindowState.Normal;
		}

		bool isTopMost = window.Topmost;
		// Setting Topmost and then restoring it raises the window above the others without leaving
		// it topmost.
		window.Topmost = true;
		window.Topmost = isTopMost;
		window.Activate();

		// An inactive window will not have an active focus scope.
		if (window.IsKeyboardFocusWithin)
		{
			window.FocusFirst(false);
		}
	}

	/// <summary>
	/// The owner's Resources dictionary itself is added as a merged dictionary, and each call adds
	/// another entry.
	/// </summary>
	public static void MergeResources(this Window window, Window from) => window.Resources.MergedDictionaries.Add(from.Resources);

	public static async Task<bool?> ShowDialogAsync(this Window window)
	{
		// Yield lets the caller receive the Task before ShowDialog starts its nested message loop.
		await Task.Yield();
		return window.ShowDialog();
	}

	public static bool? ShowDialog(this Window window, Window owner)
	{
		// The owner must be set before ShowDialog so that CenterOwner has something to centre on.
		// The DimmingScope ends after the dialog closes, even if ShowDialog throws.
		window.MergeResources(owner);
		window.Owner = owner;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		WindowStateManager.SetRestoreMode(window, WindowStateManager.RestoreMode.SizeOnly);
		using (new DimmingScope(owner))
		{
			return window.ShowDialog();
		}
	}

	public static async Task<bool?> ShowDialogAsync(this Window window, Window owner)
	{
		await Task.Yield();
		return window.ShowDialog(owner);
	}

	public static Rect GetCurrentScreenWorkingArea(this Window window)
	{
		// The monitor is picked by the window's top-left corner, so a window that straddles
		// monitors gets the one holding that corner.
		Forms.Screen? currentScreen = Forms.Screen.FromPoint(new System.Drawing.Point((int)window.Left, (int)window.Top));
		DpiScale dpi = VisualTreeHelper.GetDpi(window);

		// The screen dimensions are likely in unscaled pixels
		//  we cannot know this with certainty as they are
		//  loaded from the display hardware - so we need to
		//  unscale them if necessary before returning.
		return new Rect
		{
			X = currentScreen.WorkingArea.X / dpi.DpiScaleX,
			Y = currentScreen.WorkingArea.Y / dpi.DpiScaleY,
			Width = currentScreen.WorkingArea.Width / dpi.DpiScaleX,
			Height = currentScreen.WorkingArea.Height / dpi.DpiScaleY
		};
	}

	/// <summary>   Centers a window on the current monitor. </summary>
	/// <param name="window">               The window to act on. </param>
	/// <param name="usePhysicalCenter">    (Optional) True to use the physical center,
	/// 				                    false is more common in window design, and is default. </param>
	public static void Center(this Window window, bool usePhysicalCenter = false)
	{
		Rect workingArea = window.GetCurrentScreenWorkingArea();
		// For example, a 1920×1040 working area at (0,0) and a 600×400 window give Left = 660. Top
		// is 213.3 by default, or 320 with usePhysicalCenter.
		window.Left = (workingArea.Width - window.Width) / 2 + workingArea.Left;
		window.Top = (workingArea.Height - window.Height) / (usePhysicalCenter ? 2 : 3) + workingArea.Top;  // most dialogs show slightly higher than physical center
	}

	public static void LockWidth(this Window window, bool locked = true)
	{
		// Removing the handler first keeps at most one subscription, so repeated calls do not
		// stack handlers.
		window.SizeChanged -= LockWidth_Window_SizeChanged;
		if (locked)
		{
			window.SizeChanged += LockWidth_Window_SizeChanged;
		}
		else
		{
			// Unlocking releases the pinned limits, so the window can be resized again.
			window.ClearValue(FrameworkElement.MinWidthProperty);
			window.ClearValue(FrameworkElement.MaxWidthProperty);
		}
	}

	static void LockWidth_Window_SizeChanged(object sender, SizeChangedEventArgs e)
	{
		Window window = (Window)sender;
		if (e.WidthChanged)
		{
			// After any width change, MinWidth and MaxWidth are both pinned to the actual width.
			// Passing locked = false detaches the handler and clears the pinned limits.
			window.MinWidth = window.MaxWidth = window.ActualWidth;
		}
	}

	public static void LockHeight(this Window window, bool locked = true)
	{
		window.SizeChanged -= LockHeight_Window_SizeChanged;
		if (locked)
		{
			window.SizeChanged += LockHeight_Window_SizeChanged;
		}
		else
		{
			window.ClearValue(FrameworkElement.MinHeightProperty);
			window.ClearValue(FrameworkElement.MaxHeightProperty);
		}
	}

	static void LockHeight_Window_SizeChanged(object sender, SizeChangedEventArgs e)
	{
		Window window = (Window)sender;
		if (e.HeightChanged)
		{
			// Same as LockWidth, but for height.
			window.MinHeight = window.MaxHeight = window.ActualHeight;
		}
	}
}
