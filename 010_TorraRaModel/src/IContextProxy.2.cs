namespace TorraRa.Model;

/// <summary>
/// Defines a contract for a proxy object that provides metadata and save functionality for an associated context file.
/// </summary>
/// <remarks>An IContextProxy implementation encapsulates information about its context type, including its
/// logical name, last access time, type name, and file location. The Save method persists any changes to the
/// underlying data.</remarks>
public interface IContextProxy
{
    string Name { get; }
    /// <summary>
    /// Nullable, so callers must handle a context with no recorded access time.
    /// </summary>
    DateTime? LastAccessed { get; }
    string ContextTypeName { get; }
    FileInfo ContextFile { get; }
    void Save();
}
