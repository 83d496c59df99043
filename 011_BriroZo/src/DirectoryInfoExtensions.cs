using System.IO;

// ReSharper disable once CheckNamespace

/// <summary>
/// DirectoryInfo related extension methods grouped into a custom static class
/// </summary>
public static class DirectoryInfoExtensions {
    /// <summary>
    /// Returns a FileInfo that is relative to the current directory, which is equivalent to doing this…
    /// <code>Path.Combine(@"this.FullName", relativeFileName)</code>
    /// </summary>
    public static FileInfo GetFile (this DirectoryInfo directoryInfo, string relativeFileName) {
        // If relativeFileName is rooted, Path.Combine discards the directory and uses the rooted
        // path as-is.
        string combinedFileName = Path.Combine(directoryInfo.FullName, relativeFileName);
        return new FileInfo(combinedFileName);
    }

    /// <summary>
    /// Returns the subdirectory specified or creates it when 'createIfNeeded' is true and the it doesn't exist
    /// </summary>
    public static DirectoryInfo GetSubdirectory (this DirectoryInfo directoryInfo, string relativeDirectoryPath, bool createIfNeeded = false)
    {
        // As in GetFile, a rooted relativeDirectoryPath replaces the base directory.
        string combinedDirectoryPath = Path.Combine(directoryInfo.FullName, relativeDirectoryPath);
        DirectoryInfo subdirectory = new(combinedDirectoryPath);

        if (!subdirectory.Exists && createIfNeeded) {
            // Create also makes any missing parent folders.
            subdirectory.Create();
        }

        return subdirectory;
    }

    /// <summary>
    /// Returns null if 'directoryInfo' is missing on disk, or returns it as it was originally passed in
    /// if it actually exists
    /// </summary>
    public static DirectoryInfo? NullIfMissing (this DirectoryInfo directoryInfo) {
        // Returns the same instance, not a copy.
        return directoryInfo.Exists ? directoryInfo : null;
    }

    public static DirectoryInfo ThrowIfMissing (this DirectoryInfo directoryInfo, string? message = null) {
        if (!directoryInfo.Exists) {
            // A plain Exception, with the full path always appended to the message.
            throw new Exception((message ?? "Directory doesn't exist") + ": " + directoryInfo.FullName);
        }

        return directoryInfo;
    }
}
