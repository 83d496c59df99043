using System.Globalization;
using System.IO;

namespace BriroZo.Wpf.Converters;

public partial class FileSystemObjectDisplayNameConverter
{
    /// <summary>
    /// A drive or a root folder shows its full path ("C:\"); any other folder or file shows its name.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch
    {
        DriveInfo driveInfo => driveInfo.Name,
        DirectoryInfo { Parent: null } rootDirectory => rootDirectory.FullName,
        FileSystemInfo fileSystemInfo => fileSystemInfo.Name,
        _ => value?.ToString()
    };
}
