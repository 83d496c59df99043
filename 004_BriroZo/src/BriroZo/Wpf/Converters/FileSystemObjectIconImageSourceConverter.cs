/*
 * Produces an icon ImageSource for a drive or file system entry. The binding parameter picks the
 * icon size. Drives resolve to their root directory, and the static overloads can also be called
 * directly from code.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace BriroZo.Wpf.Converters;

public class FileSystemObjectIconImageSourceConverter : MarkupExtension, IValueConverter
{
    object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // With no parameter the size is Small. Otherwise the parameter must be a string that
        // exactly matches a FileSystemIconSize name, or Enum.Parse throws.
        var iconSize = parameter != null ? (FileSystemIconSize)Enum.Parse(typeof(FileSystemIconSize), (string)parameter) : FileSystemIconSize.Small;

        if (value is DriveInfo info)
            return Convert(info, iconSize);
        // A string value is not sent to the path overload here and gives null.
        return value is FileSystemInfo fileSystemInfo ? Convert(fileSystemInfo, iconSize) : null;
    }

    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public static ImageSource Convert(DriveInfo driveInfo, FileSystemIconSize iconSize) => Convert(driveInfo.RootDirectory, iconSize);

    public static ImageSource Convert(FileSystemInfo fileSystemInfo, FileSystemIconSize iconSize) => fileSystemInfo.GetIconImageSource(iconSize);

    /// <summary>
    /// Works from a path alone, without needing a FileSystemInfo.
    /// </summary>
    public static ImageSource Convert(string path, FileSystemIconSize iconSize) => System.Win32.GetImageSourceForPath(path, iconSize);

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
