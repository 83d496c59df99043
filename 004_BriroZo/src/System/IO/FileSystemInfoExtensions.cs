/*
 * Gets a file or folder icon at the requested size by passing its full path to
 * Win32.GetImageSourceForPath.
 */
using System.Windows.Media;

namespace System.IO;

public static class FileSystemInfoExtensions
{
    public static ImageSource GetIconImageSource(this FileSystemInfo fileSystemInfo,
        FileSystemIconSize iconSize)
    {
        return Win32.GetImageSourceForPath(fileSystemInfo.FullName, iconSize);
    }
}
