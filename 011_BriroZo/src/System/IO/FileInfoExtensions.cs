/*
 * Reads and writes a file's whole contents as text, lines or bytes, each in a synchronous and an
 * asynchronous form, and can open the file through the shell. Most readers return a
 * caller-supplied default, or an empty array, when the file is absent instead of throwing. Every
 * writer first creates the parent directory through EnsureDirectoryExists. The string-array
 * writers join the lines and delegate to the string writers. NullIfMissing and ThrowIfMissing let
 * callers branch on, or fail on, a missing file.
 */
using System.Diagnostics;

namespace System.IO;

public static class FileInfoExtensions
{
	public static string GetNameWithoutExtension(this FileInfo fileInfo)
	{
		return fileInfo.Name.TrimSuffix(fileInfo.Extension);
	}

	// Read entire contents as [string]
	public static string? ReadContentsAsString(this FileInfo fileInfo, string? defaultIfNotFound = null)
	{
		// Refresh reloads the cached file-system state so that Exists reflects the disk now, not
		// as it was when the FileInfo was created or last queried.
		fileInfo.Refresh();
		if (!fileInfo.Exists)
			return defaultIfNotFound;

		return File.ReadAllText(fileInfo.FullName);
	}
	public static async Task<string?> ReadContentsAsStringAsync(this FileInfo fileInfo, string? defaultIfNotFound = null)
	{
		fileInfo.Refresh();
		if (!fileInfo.Exists)
			return defaultIfNotFound;

		return await File.ReadAllTextAsync(fileInfo.FullName);
	}

	// Read entire contents as [string], breaking the contents into lines removing blank lines and trimming white space from remaining lines
	public static string[] ReadContentsAsLinesOfText(this FileInfo fileInfo, bool trimLines = true, bool omitBlankLines = true)
	{
		if (!fileInfo.Exists)
			return Array.Empty<string>();

		// Trimming runs before the blank test, so lines of only whitespace are dropped when both
		// options are on but kept when trimLines is false.
		return File.ReadAllLines(fileInfo.FullName)
			.Select(line => (trimLines) ? line.Trim() : line)
			.Where(line => omitBlankLines == false || line.Length > 0)
			.ToArray();
	}
	public static async Task<string[]> ReadContentsAsLinesOfTextAsync(this FileInfo fileInfo, bool trimLines = true, bool omitBlankLines = true)
	{
		// There is no existence check here, so File.ReadAllLinesAsync throws FileNotFoundException
		// for a missing file instead of returning an empty array.
		return (await File.ReadAllLinesAsync(fileInfo.FullName))
			.Select(line => (trimLines) ? line.Trim() : line)
			.Where(line => omitBlankLines == false || line.Length > 0)
			.ToArray();
	}

	// Read entire contents as [byte[]]]
	public static byte[]? ReadContentsAsData(this FileInfo fileInfo, byte[]? defaultIfNotFound = null)
	{
		fileInfo.Refresh();
		if (!fileInfo.Exists)
			return defaultIfNotFound;

		return File.ReadAllBytes(fileInfo.FullName);
	}
	public static async Task<byte[]?> ReadContentsAsDataAsync(this FileInfo fileInfo, byte[]? defaultIfNotFound = null)
	{
		fileInfo.Refresh();
		if (!fileInfo.Exists)
			return defaultIfNotFound;

		return await File.ReadAllBytesAsync(fileInfo.FullName);
	}

	static void EnsureDirectoryExists(this FileInfo fileInfo)
	{
		// Directory is null for a root path. DirectoryInfo.Create does nothing when the folder
		// already exists, so every write can call it first.
		var owningDirectory = fileInfo.Directory ?? throw new InvalidOperationException($"The argument {nameof(fileInfo)} does not have an owning directory");
		owningDirectory.Create(); // Create the owning directory if it doesn't exist
	}

	// Write the contents as [string]
	public static void Write(this FileInfo fileInfo, string text)
	{
		fileInfo.EnsureDirectoryExists();
		File.WriteAllText(fileInfo.FullName, text);
	}
	public static async Task WriteAsync(this FileInfo fileInfo, string text)
	{
		fileInfo.EnsureDirectoryExists();
		await File.WriteAllTextAsync(fileInfo.FullName, text);
	}

	public static void Write(this FileInfo fileInfo, string[] linesOfText)
	{
		// Lines are joined without a trailing newline, so the file ends right after the last
		// line's text. An empty array writes an empty file.
		var text = string.Join(Environment.NewLine, linesOfText);
		fileInfo.Write(text);
	}
	public static async Task WriteAsync(this FileInfo fileInfo, string[] linesOfText)
	{
		var text = string.Join(Environment.NewLine, linesOfText);
		await fileInfo.WriteAsync(text);
	}

	// Write the contents as [byte[]]]
	public static void Write(this FileInfo fileInfo, byte[] data)
	{
		fileInfo.EnsureDirectoryExists();
		File.WriteAllBytes(fileInfo.FullName, data);
	}
	public static async Task WriteAsync(this FileInfo fileInfo, byte[] data)
	{
		fileInfo.EnsureDirectoryExists();
		await File.WriteAllBytesAsync(fileInfo.FullName, data);
	}

	public static void OpenWithDefaultApp(this FileInfo fileInfo)
	{
		// Starts explorer with the full path as its argument and returns without waiting for the
		// process to exit.
		var explorer = new Process()
		{
			StartInfo = new ProcessStartInfo("explorer", fileInfo.FullName)
		};
		explorer.Start();
	}

	public static FileInfo? NullIfMissing(this FileInfo fileInfo)
	{
		if (!fileInfo.Exists)
			return null;

		return fileInfo;
	}

	public static FileInfo ThrowIfMissing(this FileInfo fileInfo, string? message = null)
	{
		if (!fileInfo.Exists)
			throw new Exception((message ?? "File doesn't exist") + ": " + fileInfo.FullName);

		return fileInfo;
	}
}
