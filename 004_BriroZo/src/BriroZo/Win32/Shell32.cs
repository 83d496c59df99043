using System.Runtime.InteropServices;
using BriroZo.Win32.Structures;

namespace BriroZo.Win32;

/// <summary>
/// P/Invoke declarations of shell32.dll used by the library.
/// </summary>
public static class Shell32
{
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
}
