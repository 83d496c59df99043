/*
 * Lists the visible children of a directory or drive for binding, for example as tree items. A
 * DriveInfo is swapped for its root directory, and anything else that is not a DirectoryInfo gives
 * null. Subdirectories come before files in the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

public class FileSystemObjectChildItemsConverter : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Reassigning value lets drives share the directory path below.
        if (value is DriveInfo driveInfo)
            value = driveInfo.RootDirectory;

        if (value is not DirectoryInfo directoryInfo)
            return null;

        IEnumerable<object> subDirectories;
        IEnumerable<object> files;

        // Both ToList calls run inside this scope, so all file system access finishes before the
        // WaitCursor is disposed.
        using (new WaitCursor())
        {
            // child directories
            try
            {
                // Offline directories are not listed and give no children. Hidden entries are
                // filtered out. An UnauthorizedAccessException leaves this list empty, but any
                // other exception propagates.
                subDirectories = directoryInfo.Attributes.HasFlag(FileAttributes.Offline)
                                     ? new List<object>()
                                     : directoryInfo.GetDirectories().Where(di => !di.Attributes.HasFlag(FileAttributes.Hidden)).ToList<object>();
            }
            catch (UnauthorizedAccessException) { subDirectories = new List<object>(); }

            // child files
            try
            {
                files = directoryInfo.Attributes.HasFlag(FileAttributes.Offline)
                            ? new List<object>()
                            : directoryInfo.GetFiles().Where(fi => !fi.Attributes.HasFlag(FileAttributes.Hidden)).ToList<object>();
            }
            catch (UnauthorizedAccessException) { files = new List<object>(); }
        }

        // Union also drops duplicates under default equality, with directories listed before
        // files.
        return subDirectories.Union(files);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
