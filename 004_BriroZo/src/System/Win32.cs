namespace System;

using BriroZo.Win32;
using BriroZo.Win32.Structures;
using Constants = BriroZo.Win32.Constants;

using SysDrawing = Drawing;
using SysMedia = Windows.Media;
using WinInterop = Windows.Interop;

/// <summary>   Win32 wrapper method extensions. </summary>
public static class Win32
{
	/// <summary>   Returns a SysDrawing.Icon based on the passed path and icon size. </summary>
	/// <param name="path">     Full pathname of the file. </param>
	/// <param name="iconSize"> Size of the icon. </param>
	/// <returns>   The icon for path. </returns>
	public static SysDrawing.Icon? GetIconForPath(string path, FileSystemIconSize iconSize)
	{
		Constants.SHGFI flags = iconSize == FileSystemIconSize.Large
			? Constants.SHGFI.Icon
			: Constants.SHGFI.Icon | Constants.SHGFI.SmallIcon;
		SHFILEINFO shFileInfo = new();
		// The return value is discarded, and success is judged only by hIcon. The API needs the
		// struct size to be passed in.
		_ = Shell32.SHGetFileInfo(path, default, ref shFileInfo, (uint)Runtime.InteropServices.Marshal.SizeOf(shFileInfo), (uint)flags);
		// The returned Icon wraps the shell's HICON, and disposing the Icon does not release that
		// handle.
		return shFileInfo.hIcon == IntPtr.Zero ? null : SysDrawing.Icon.FromHandle(shFileInfo.hIcon);
	}

	public static SysMedia.Imaging.BitmapSource? GetImageSourceForPath(string path, FileSystemIconSize iconSize)
	{
		if (GetIconForPath(path, iconSize) is SysDrawing.Icon icon)
		{
			IntPtr hIcon = icon.Handle;
			try
			{
				return WinInterop.Imaging.CreateBitmapSourceFromHIcon(
					hIcon,
					new Windows.Int32Rect(0, 0, icon.Width, icon.Height),
					SysMedia.Imaging.BitmapSizeOptions.FromEmptyOptions());
			}
			finally
			{
				icon.Dispose();
				_ = DestroyIcon(hIcon);
			}
		}

		// This is null whenever GetIconForPath found no icon.
		return null;
	}

	[Runtime.InteropServices.DllImport("user32.dll")]
	private static extern bool DestroyIcon(IntPtr hIcon);
}
