/*
 * CurrentIndex is nullable, so an item need not report a position.
 */
namespace TorraRa.Model;

public interface IHierarchyItem
{
    int? CurrentIndex { get; }
}
