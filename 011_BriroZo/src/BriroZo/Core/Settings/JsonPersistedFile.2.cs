/*
 * Gives each settings type T one static Shared instance built by its parameterless constructor,
 * and resolves a bare file name inside ApplicationInfo.UserLocalDataFolder.
 */
namespace BriroZo.Core.Settings;

public abstract class JsonPersistedFile<T> : JsonPersistedFile
	where T : JsonPersistedFile, new()
{
	public static readonly T Shared = new T();

	protected JsonPersistedFile(string fileName, bool exceptionIfMissing = false) : this(
		ApplicationInfo
			.UserLocalDataFolder
			.GetFile(fileName), exceptionIfMissing) { }

	protected JsonPersistedFile(FileInfo fileInfo, bool exceptionIfMissing = false) : base(
		fileInfo, exceptionIfMissing) { }
}
