/*
 * Fixes the item type of HierarchicalSearch to object for untyped trees.
 */
namespace BriroZo.Core.Search;

public class HierarchicalSearch : HierarchicalSearch<object>
{
	public HierarchicalSearch(Predicate<object> predicate) : base(predicate) { }
}
