/*
 * Lays out the native structures that the Win32 calls fill or read, with sequential layout so
 * field order matches the C definitions; WINDOWPOS and SHFILEINFO use the SWP enum and strings in
 * place of raw integers and character arrays.
 */
using System.Runtime.InteropServices;
using BriroZo.Win32.Constants;

namespace BriroZo.Win32.Structures;

[StructLayout(LayoutKind.Sequential)]
public struct SIZE
{
    public int width;
    public int height;

    public SIZE(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct POINT
{
    public int x;
    public int y;
}

[StructLayout(LayoutKind.Sequential)]
public struct RECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;

    /// <summary>
    /// Width and height come from the edges: left 10, right 110, top 20, bottom 70 gives 100 by 50.
    /// </summary>
    public SIZE Size => new(right - left, bottom - top);
}

[StructLayout(LayoutKind.Sequential)]
public struct WINDOWPLACEMENT
{
    public int length;
    public int flags;
    public int showCmd;
    public POINT ptMinPosition;
    public POINT ptMaxPosition;
    public RECT rcNormalPosition;
}

[StructLayout(LayoutKind.Sequential)]
public struct WINDOWPOS
{
    public IntPtr hwnd;
    public IntPtr hwndInsertAfter;
    public int x;
    public int y;
    public int cx;
    public int cy;
    public SWP flags;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct SHFILEINFO
{
    public IntPtr hIcon;
    public int iIcon;
    public uint dwAttributes;
    /// <summary>
    /// Inline, fixed-size buffers of 260 and 80 characters, two bytes each under CharSet.Unicode,
    /// so the struct's size matches what SHGetFileInfo is told in cbFileInfo.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szDisplayName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
    public string szTypeName;
}
