/*
 * Window helpers for size and position, native style changes, bringing a window forward, modal
 * dialogs and locking a dimension. Several methods get the native handle through
 * WindowInteropHelper, which creates it if the window has none yet. ShowDialog with an owner
 * merges the owner's resources, centers the dialog over the owner, and dims the owner while the
 * dialog is open. The async variants yield first, so the call returns a task before the modal loop
 * blocks. LockWidth and LockHeight share static SizeChanged handlers that pin the minimum and
 * maximum to the current actual size.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using BriroZo.Win32;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using Size = System.Windows.Size;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class WindowExtensions
{
    public static Size GetSize(this Window window)
    {
        return new Size(window.Width, window.Height);
    }

    public static void SetSize(this Window window, Size size)
    {
        // Non-positive dimensions are skipped, so a zero part of the size, or an empty size,
        // leaves that side unchanged.
        if(size.Width > 0)
            window.Width = size.Width;
        
        if(size.Height > 0)
            window.Height = size.Height;
    }

    public static void ForceLoad(this Window window)
    {
        var handle = new WindowInteropHelper(window);
        handle.EnsureHandle();
    }

    public static void RemoveWindowButtons(this Window window, WindowButtons windowButtons = WindowButtons.All)
    {
        var handle = new WindowInteropHelper(window).EnsureHandle();
        // Clears bits in the native window style. The close button goes by removing the system
        // menu, which also hides the minimize and maximize buttons.
        var windowLong = User32.GetWindowLong(handle, Constants.GWL_STYLE);

        if (windowButtons.HasFlag(WindowButtons.Maximize))
            windowLong &= ~Constants.WS_MAXIMIZEBOX;

        if (windowButtons.HasFlag(WindowButtons.Minimize))
            windowLong &= ~Constants.WS_MINIMIZEBOX;

        if(windowButtons.HasFlag((WindowButtons.Close)))
            windowLong &= ~Constants.WS_SYSMENU;

        User32.SetWindowLong(handle, Constants.GWL_STYLE, windowLong);
    }

    public static Point GetWindowOrigin(this Window window)
    {
        return new Point {X = window.Left, Y = window.Top};
    }

    public static Rect GetWindowBounds(this Window window)
    {
        return new Rect(window.Left, window.Top, window.Width, window.Height);
    }
    
    public static Point GetWindowCenter(this Window window)
    {
        return new Point { X = window.Left + (window.ActualWidth / 2), Y = window.Top + (window.ActualHeight / 2) };
    }

    public static void BringToFront(this Window window)
    {
        window.Visibility = Visibility.Visible;
        if (window.WindowState == WindowState.Minimized)
            window.WindowState = WindowState.Normal;

        // Switching Topmost on and then back to its old value raises the window above others
        // without leaving it topmost.
        var topmost = window.Topmost;
        window.Topmost = true;
        window.Topmost = topmost;

        window.Activate();

        if (window.IsKeyboardFocusWithin)
            window.FocusFirst();
    }

    public static void MergeResources(this Window window, Window from)
    {
        window.Resources.MergedDictionaries.Add(from.Resources);
    }

    public static async Task<bool?> ShowDialogAsync(this Window window)
    {
        await Task.Yield();
        return window.ShowDialog();
    }
    
    public static bool? ShowDialog(this Window window, Window owner)
    {
        window.MergeResources(owner);

        window.Owner = owner;
        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        WindowStateManager.SetRestoreMode(window, WindowStateManager.RestoreMode.SizeOnly);

        using var scope = new DimmingScope(owner);
        return window.ShowDialog();
    }

    public static async Task<bool?> ShowDialogAsync(this Window window, Window owner)
    {
        await Task.Yield();
        return window.ShowDialog(owner);
    }
    
    public static Rect GetCurrentScreenWorkingArea(this Window window)
    {
        // Screen working areas are in device pixels, so dividing by the window's DPI scale gives
        // WPF units. For example, a width of 1920 pixels at a scale of 1.5 gives 1280.
        var point = new System.Drawing.Point((int)window.Left, (int)window.Top);
        var screen = System.Windows.Forms.Screen.FromPoint(point);
        var dpi = VisualTreeHelper.GetDpi(window);

        return new Rect
        {
            X = screen.WorkingArea.X/dpi.DpiScaleX,
            Y = screen.WorkingArea.Y/dpi.DpiScaleY,
            Width = screen.WorkingArea.Width/dpi.DpiScaleX,
            Height = screen.WorkingArea.Height/dpi.DpiScaleY
        };
    }
    
    public static void Center(this Window window, bool usePhysicalCenter = false)
    {
        var area = window.GetCurrentScreenWorkingArea();
        window.Left = (area.Width - window.Width) / 2 + area.Left;
        // The window is centered horizontally. Vertically it sits a third of the free space down
        // unless usePhysicalCenter asks for half, so 600 units of free height put the top 200
        // below the area's top.
        window.Top = (area.Height - window.Height) / (usePhysicalCenter ? 2 : 3) + area.Top;
    }

    public static void LockWidth(this Window window, bool locked = true)
    {
        // Unsubscribing first keeps repeated calls from adding the handler twice, and lets
        // locked=false simply remove it.
        window.SizeChanged -= LockWidth_Window_SizeChanged;
        if (locked)
            window.SizeChanged += LockWidth_Window_SizeChanged;
    }

    private static void LockWidth_Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        var window = (Window)sender;
        // Min and max width are set to the width just reached, so after a width change the user
        // can no longer resize horizontally.
        if (e.WidthChanged)
            window.MinWidth = window.MaxWidth = window.ActualWidth;
    }
    
    public static void LockHeight(this Window window, bool locked = true)
    {
        window.SizeChanged -= LockHeight_Window_SizeChanged;
        if (locked)
            window.SizeChanged += LockHeight_Window_SizeChanged;
    }

    private static void LockHeight_Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        var window = (Window)sender;
        // Height mirrors the width handler: after a height change, min and max height are pinned
        // to the actual height.
        if (e.HeightChanged)
            window.MinHeight = window.MaxHeight = window.ActualHeight;
    }

}
