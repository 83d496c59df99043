namespace System.IO;

public static class FileSystemInfoExtensions
{
	/// <summary>
	/// Compares FullName ignoring case and trailing backslashes, so C:\Temp\ and c:\temp are
	/// treated as the same path.
	/// </summary>
	public static bool PathsAreEqual<T>(this T thisFileSystemInfo, T otherFileSystemInfo)
		where T : FileSystemInfo
		=> string.Equals(thisFileSystemInfo.FullName.TrimEnd('\\'), otherFileSystemInfo.FullName.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
}
