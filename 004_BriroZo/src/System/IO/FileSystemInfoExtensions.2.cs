/*
 * Gets the icon image for a file or directory by its full path.
 */
using System.Windows.Media;

namespace System.IO
{
	public static class FileSystemInfoExtensions
	{
		public static ImageSource GetIconImageSource(this FileSystemInfo fileSystemInfo, FileSystemIconSize iconSize) => Win32.GetImageSourceForPath(fileSystemInfo.FullName, iconSize);
	}
}
