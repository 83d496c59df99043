/*
 * Path helpers on DirectoryInfo: resolving a file or subdirectory beneath a directory, optionally
 * creating the subdirectory, and returning null or throwing when the directory is absent.
 */
namespace System.IO;

public static class DirectoryInfoExtensions
{
	public static FileInfo GetFile(this DirectoryInfo directoryInfo, string relativeFileName)
		=> new FileInfo(Path.Combine(directoryInfo.FullName, relativeFileName));

	public static DirectoryInfo GetSubdirectory(this DirectoryInfo directoryInfo, string relativeDirectoryPath, bool createIfNeeded = false)
	{
		// Path.Combine returns the second argument alone when it is rooted, so an absolute
		// relativeDirectoryPath replaces the parent. Create is attempted only when the directory
		// does not exist and createIfNeeded is true.
		var subdirectory = new DirectoryInfo(Path.Combine(directoryInfo.FullName, relativeDirectoryPath));
		if (!subdirectory.Exists && createIfNeeded)
			subdirectory.Create();

		return subdirectory;
	}

	public static DirectoryInfo? NullIfMissing(this DirectoryInfo directoryInfo)
	{
		if (!directoryInfo.Exists)
			return null;

		return directoryInfo;
	}

	public static DirectoryInfo ThrowIfMissing(this DirectoryInfo directoryInfo, string? message = null)
	{
		if (!directoryInfo.Exists)
			throw new Exception((message ?? "Directory doesn't exist") + ": " + directoryInfo.FullName);

		return directoryInfo;
	}
}
