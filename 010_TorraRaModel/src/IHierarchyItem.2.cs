namespace TorraRa.Model;

/// <summary>
/// Defines a contract for objects that represent items within a hierarchical structure, providing access to their
/// position within the hierarchy.
/// </summary>
/// <remarks>The interface does not expose any methods for modifying the hierarchy itself; it is focused solely
/// on querying the current index.</remarks>
public interface IHierarchyItem
{
	/// <summary>
	/// Null means no index is available, so check it before using it as a position.
	/// </summary>
	int? CurrentIndex { get; }
}
