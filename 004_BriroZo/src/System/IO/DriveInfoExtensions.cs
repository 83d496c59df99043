/*
 * Gets a drive's icon by looking up the icon of its root directory.
 */
using System.Windows.Media;

namespace System.IO;

public static class DriveInfoExtensions
{
    public static ImageSource GetIconImageSource(this DriveInfo driveInfo, FileSystemIconSize iconSize)
    {
        return driveInfo.RootDirectory.GetIconImageSource(iconSize);
    }
}
