using System.Diagnostics;
using System.IO;

// ReSharper disable once CheckNamespace

/// <summary>
/// FileInfo related extension methods grouped into a custom static class
/// </summary>
public static class FileInfoExtensions {
    /// <summary>
    /// Returns the filename without an extension if provided. If the FileInfo represents a Directory
    /// then the name of the directory is returned. (All directory names are their own "extension").
    /// The '.bin' part of an OS file named 'MyDog.bin' is the defined extended part where it makes sense
    /// to remove the extension in code.
    /// In the case of a directory, the entire name will be returned with no text removed because in all cases,
    /// directories already eliminate or hide their extension.
    /// </summary>
    public static string GetNameWithoutExtension (this FileInfo fileInfo) {
        // Only the last extension is removed: "archive.tar.gz" gives "archive.tar".
        return fileInfo.Name.TrimSuffix(fileInfo.Extension);
    }

    /// <summary>
    /// Gets text contents of the file or default if it doesn't exist
    /// </summary>
    public static string? ReadContentsAsString (this FileInfo fileInfo, string? defaultIfNotFound = null) {
        // Refresh makes Exists reflect the disk now rather than a value cached earlier. A file
        // removed after this check still makes the read throw.
        fileInfo.Refresh();
        return fileInfo.Exists ? File.ReadAllText(fileInfo.FullName) : defaultIfNotFound;
    }

    public static async Task<string?> ReadContentsAsStringAsync (this FileInfo fileInfo, string? defaultIfNotFound = null) {
        fileInfo.Refresh();
        return fileInfo.Exists ? await File.ReadAllTextAsync(fileInfo.FullName) : defaultIfNotFound;
    }

    /// <summary>
    /// Gets text contents of the file as lines of text, or an empty array if not found
    /// </summary>
    // ReSharper disable once MemberCanBePrivate.Global
    public static string[] ReadContentsAsLinesOfText (this FileInfo fileInfo, bool trimLines = true, bool omitBlankLines = true, bool collapseInnerWhiteSpace = false)
            => (! fileInfo.Exists)
                    ? []
                    : File.ReadAllLines(fileInfo.FullName)
                            .Select(line => trimLines ? line.Trim() : line)
                            .Select(line => collapseInnerWhiteSpace ? string.Join(' ', line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) : line)
                            .Where(line => omitBlankLines==false || line.Length > 0)
                            .ToArray();

    public static async Task<string[]> ReadContentsAsLinesOfTextAsync (
            this FileInfo fileInfo,
            bool trimLines = true,
            bool omitBlankLines = true)
    {
        if (! fileInfo.Exists) {
            return [];
        }

        string[] allLines = await File.ReadAllLinesAsync(fileInfo.FullName);
        // Trimming runs before the blank-line filter, so whitespace-only lines count as blank only
        // when trimLines is true.
        return allLines
                .Select(line => trimLines ? line.Trim() : line)
                .Where(line => omitBlankLines==false || line.Length > 0)
                .ToArray();
    }

    /// <summary>
    /// Gets binary contents of the file or default if it doesn't exist
    /// </summary>
    public static byte[]? ReadContentsAsData (this FileInfo fileInfo, byte[]? defaultIfNotFound = null) {
        // As in ReadContentsAsString, the refresh avoids a stale Exists value.
        fileInfo.Refresh();
        return fileInfo.Exists ? File.ReadAllBytes(fileInfo.FullName) : defaultIfNotFound;
    }

    public static async Task<byte[]?> ReadContentsAsDataAsync (this FileInfo fileInfo, byte[]? defaultIfNotFound = null) {
        fileInfo.Refresh();
        return fileInfo.Exists ? await File.ReadAllBytesAsync(fileInfo.FullName) : defaultIfNotFound;
    }

    /// <summary>
    /// Create makes every missing ancestor and does nothing when the folder already exists. A path
    /// with no parent, such as a root, throws instead.
    /// </summary>
    private static void EnsureDirectoryExists (this FileInfo fileInfo) {
        DirectoryInfo parent = fileInfo.Directory
                ?? throw new InvalidOperationException("The argument fileInfo does not have an owning directory");

        parent.Create();
    }

    public static void Write (this FileInfo fileInfo, string text) {
        // The folder is created first so that writing to a new path does not fail. An existing
        // file is overwritten.
        fileInfo.EnsureDirectoryExists();

        File.WriteAllText(fileInfo.FullName, text);
    }

    public static async Task WriteAsync (this FileInfo fileInfo, string text) {
        fileInfo.EnsureDirectoryExists();

        await File.WriteAllTextAsync(fileInfo.FullName, text);
    }

    public static void Write (this FileInfo fileInfo, string[] linesOfText) {
        // Lines are joined with no trailing newline, and an empty array writes an empty file.
        string consolidatedText = string.Join(Environment.NewLine, linesOfText);
        fileInfo.Write(consolidatedText);
    }

    public static async Task WriteAsync (this FileInfo fileInfo, string[] linesOfText) {
        string text = string.Join(Environment.NewLine, linesOfText);
        await fileInfo.WriteAsync(text);
    }

    public static void Write (this FileInfo fileInfo, byte[] data) {
        fileInfo.EnsureDirectoryExists();

        File.WriteAllBytes(fileInfo.FullName, data);
    }

    public static async Task WriteAsync (this FileInfo fileInfo, byte[] data) {
        fileInfo.EnsureDirectoryExists();

        await File.WriteAllBytesAsync(fileInfo.FullName, data);
    }

    /// <summary>
    /// Opens the specified path using windows and whatever utility that windows has associated with File's file type or extension
    /// </summary>
    public static void OpenWithDefaultApp (this FileInfo fileInfo) {
        // Passes the path to explorer, which opens it with the app associated with its type, so
        // this depends on Windows.
        Process process = new Process {
            StartInfo = new ProcessStartInfo("explorer", fileInfo.FullName)
        };
        process.Start();
        // Start returns once the process is launched, and nothing waits for the opened app.
        Debug.WriteLine("Done with app!");
    }

    /// <summary>
    /// Returns null if 'fileInfo' is missing on disk, or returns it as it was originally passed in
    /// if it actually exists
    /// </summary>
    public static FileInfo? NullIfMissing (this FileInfo fileInfo)
        => fileInfo.Exists ? fileInfo : null;

    public static FileInfo ThrowIfMissing (this FileInfo fileInfo, string? message = null) {
        if (! fileInfo.Exists) {
            // A plain Exception, with the full path always appended.
            throw new Exception((message ?? "File doesn't exist") + ": " + fileInfo.FullName);
        }

        return fileInfo;
    }

}
