/*
 * Declares the user32 calls for reading and changing a window's style bits and for reading its
 * placement, and wraps GetWindowPlacement so callers get a nullable result instead of a success
 * flag.
 */
using System.Runtime.InteropServices;
using BriroZo.Win32.Structures;

namespace BriroZo.Win32;

/// <summary>
/// P/Invoke declarations of user32.dll used by the library.
/// </summary>
public static class User32
{
    /// <summary>
    /// Index arguments for GetWindowLong and SetWindowLong; they are negative offsets, not style
    /// values.
    /// </summary>
    public const int GWL_STYLE = -16;
    public const int GWL_EXSTYLE = -20;

    public const int WS_MAXIMIZEBOX = 0x00010000;
    public const int WS_MINIMIZEBOX = 0x00020000;
    public const int WS_THICKFRAME = 0x00040000;
    public const int WS_SYSMENU = 0x00080000;
    public const int WS_CAPTION = 0x00C00000;

    [DllImport("user32.dll", SetLastError = true)]
    public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll", EntryPoint = "GetWindowPlacement", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    static extern bool GetWindowPlacementNative(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

    /// <summary>
    /// The window's placement, or null when Windows cannot give it.
    /// </summary>
    public static WINDOWPLACEMENT? GetWindowPlacement(IntPtr hWnd)
    {
        // Windows requires length to hold the structure's size before the call, so it is set
        // first.
        var placement = new WINDOWPLACEMENT { length = Marshal.SizeOf<WINDOWPLACEMENT>() };
        // On failure null is returned; SetLastError keeps the error code for
        // Marshal.GetLastWin32Error.
        return GetWindowPlacementNative(hWnd, ref placement) ? placement : null;
    }
}
