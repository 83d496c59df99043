/*
 * Loads a file's shell icon through SHGetFileInfo and turns it into a WPF bitmap source.
 * GetIconForPath asks for a large or small icon and wraps the returned handle, yielding null when
 * none came back. GetImageSourceForPath copies that icon into a BitmapSource, then disposes the
 * wrapper and destroys the native handle.
 */
namespace System
{
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using BriroZo.Win32;

    // ReSharper disable CheckNamespace
    public static class Win32
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);
        public static Icon GetIconForPath(string path, FileSystemIconSize iconSize)
        {
            // The large icon is the shell's default, so only the small request adds a flag.
            var flags = iconSize == FileSystemIconSize.Large ? Constants.SHGFI.SHGFI_ICON : Constants.SHGFI.SHGFI_ICON | Constants.SHGFI.SHGFI_SMALLICON;

            var info = new SHFILEINFO();
            Shell32.SHGetFileInfo(path, 0, ref info, (uint) Marshal.SizeOf(info), (uint) flags);

            var icon = info.hIcon != IntPtr.Zero ? Icon.FromHandle(info.hIcon) : default;
            return icon;
        }

        public static BitmapSource GetImageSourceForPath(string path, FileSystemIconSize iconSize)
        {
            var icon = GetIconForPath(path, iconSize);
            if (icon == null)
                return default;

            var handle = icon.Handle;
            try
            {
                var source = Imaging.CreateBitmapSourceFromHIcon(handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
                return source;
            }
            finally
            {
                icon.Dispose();
                // Icon.FromHandle does not own the handle, so disposing the wrapper alone leaves
                // the native icon alive. DestroyIcon releases it once the bitmap has been created.
                DestroyIcon(handle);
            }
        }
    }
}
