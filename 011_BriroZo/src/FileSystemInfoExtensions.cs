using System.IO;

// ReSharper disable once CheckNamespace

/// <summary>
/// FileSystemInfo related extension methods grouped into a custom static class
/// </summary>
public static class FileSystemInfoExtensions {
    /// <summary>
    /// Returns true if this FileSystemInfo has the same path as otherFileSystemInfo
    /// </summary>
    public static bool PathsAreEqual<T> (this T thisFileSystemInfo , T otherFileSystemInfo) where T : FileSystemInfo
        => string.Equals(thisFileSystemInfo.FullName.TrimEnd('\\'), otherFileSystemInfo.FullName.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
}
