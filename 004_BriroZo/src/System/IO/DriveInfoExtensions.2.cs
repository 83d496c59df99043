/*
 * Gets a drive's icon by looking up its root directory through the file-system icon helper.
 */
using System.Windows.Media;

namespace System.IO
{
	public static class DriveInfoExtensions
	{
		public static ImageSource GetIconImageSource(this DriveInfo driveInfo, FileSystemIconSize iconSize)
		{
			return FileSystemInfoExtensions.GetIconImageSource(driveInfo.RootDirectory, iconSize);
		}
	}
}
