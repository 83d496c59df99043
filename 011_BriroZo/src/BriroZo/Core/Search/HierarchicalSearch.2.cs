/*
 * Walks item trees depth-first from the given roots, testing each non-null item with Predicate.
 * Matches go into a flat list in visit order, parents before their descendants, while a parallel
 * tree of Result nodes keeps matching items as Direct and non-matching items with matching
 * descendants as Ancestor. Children come from GetChildren when set, otherwise from IParent<TItem>
 * or IParent. ResultsAnchorItem makes the first match at or after the anchor the starting point
 * for Results.GetNextResult.
 */
using System.Collections;
using System.Collections.ObjectModel;
using BriroZo.Core.Interfaces;

namespace BriroZo.Core.Search;

public class HierarchicalSearch<TItem>
{
	public HierarchicalSearch(Predicate<TItem> predicate)
	{
		Predicate = predicate;
	}

	public Predicate<TItem> Predicate { get; }

	public GetChildrenDelegate? GetChildren { get; set; }

	IEnumerable<TItem>? DefaultGetChildren(TItem item)
	{
		var collectionParent = item as IParent<TItem>;
		if (collectionParent != null)
			return collectionParent.Children;

		var untypedParent = item as IParent;
		if (untypedParent != null)
			return untypedParent.Children.OfType<TItem>();

		return null;
	}

	public TItem? ResultsAnchorItem { get; set; }

	public Results Search(IEnumerable<TItem> searchRootItems)
	{
		ArgumentNullException.ThrowIfNull(searchRootItems, nameof(searchRootItems));

		var allResults = new List<TItem>();
		var searchedItemsCount = 0;

		// Stays 0 when the anchor is absent or no match follows it.
		firstResultIndex = 0;

		var hierarchicalResults = Search_Worker(0, searchRootItems, allResults, ref searchedItemsCount);
		var results = new Results(searchedItemsCount, allResults, hierarchicalResults, firstResultIndex);
		return results;
	}

	int firstResultIndex = 0;
	bool nextMatchSetsFirstResultIndex = false;

	IReadOnlyList<Result> Search_Worker(
		int branchDepth, IEnumerable<TItem> branchItemsToSearch, IList<TItem> allResults, ref int searchedItemsCount)
	{
		var results = new List<Result>();

		foreach (var item in branchItemsToSearch)
		{
			// Counts every visited item, nulls included.
			searchedItemsCount++;

			if (item is null)
				continue;

			if (item.Equals(ResultsAnchorItem))
				nextMatchSetsFirstResultIndex = true;

			// A null Predicate makes every item match.
			bool isMatch = Predicate?.Invoke(item) ?? true;

			if (isMatch)
			{
				allResults.Add(item);

				if (nextMatchSetsFirstResultIndex)
				{
					nextMatchSetsFirstResultIndex = false;
					// Example: visit order a, b, anchor c, d with matches a and d; the flag is set
					// at c, d is stored at index 1, so firstResultIndex becomes 1.
					firstResultIndex = allResults.Count - 1;
				}
			}

			var getChildren = GetChildren ?? DefaultGetChildren;
			var children = getChildren(item);

			var childResults = children != null
				? Search_Worker(branchDepth + 1, children, allResults, ref searchedItemsCount)
				: null;

			// Prunes items that neither match nor have matching descendants.
			if (!isMatch && (childResults == null || !childResults.Any()))
				continue;

			var matchType = isMatch
				                ? HierarchicalResultItemMatchType.Direct
				                : HierarchicalResultItemMatchType.Ancestor;
			var result = new Result(branchDepth, item, matchType, childResults);

			results.Add(result);
		}

		return results.AsReadOnly();
	}

	public class Result : ObservableObject, IParent, IParent<Result>
	{
		internal Result(int depth, TItem item, HierarchicalResultItemMatchType matchType,
			IReadOnlyList<Result>? children)
		{
			Depth = depth;
			Item = item;
			MatchType = matchType;
			// Leaves get an empty list instead of null.
			Children = children ?? new List<Result>().AsReadOnly();
		}

		public int Depth { get; }
		public TItem Item { get; }
		public HierarchicalResultItemMatchType MatchType { get; }
		public IReadOnlyList<Result> Children { get; }
		IEnumerable IParent.Children => Children;
		IEnumerable<Result> IParent<Result>.Children => Children;

		public override string ToString()
			=> this.BuildDescription(
				false,
				(nameof(Depth), Depth),
				(nameof(MatchType), MatchType),
				(nameof(Children), Children.Count),
				(nameof(Item), Item));
	}

	public class Results : ReadOnlyCollection<TItem>
	{
		internal Results(
			int searchedItemCount, IList<TItem> allResults, IReadOnlyList<Result> hierarchicalResults,
			int firstResultToShowIndex)
			: base(allResults)
		{
			SearchedItemCount = searchedItemCount;
			HierarchicalResults = hierarchicalResults;
			FirstResultToShowIndex = firstResultToShowIndex;
		}

		public int SearchedItemCount { get; }
		public IReadOnlyList<Result> HierarchicalResults { get; }

		int FirstResultToShowIndex;
		int CurrentResultIndex = -1;

		public TItem? GetNextResult(bool searchBackwards = false)
		{
			// An empty result set returns default and leaves the position unchanged.
			if (Count == 0)
				return default;

			var itemCount = Count - 1;

			// Adding Count - 1 modulo Count steps back one without going negative. Example with
			// Count 5 and FirstResultToShowIndex 3: forward calls give 3, 4, 0; a first backward
			// call gives 2, then 1.
			CurrentResultIndex = CurrentResultIndex == -1
				                     ? searchBackwards
					                       ? (FirstResultToShowIndex + itemCount) % Count
					                       : FirstResultToShowIndex
				                     : searchBackwards
					                     ? (CurrentResultIndex + itemCount) % Count
					                     : (CurrentResultIndex + 1) % Count;

			return base[CurrentResultIndex];
		}
	}

	public delegate IEnumerable<TItem>? GetChildrenDelegate(TItem item);

	public enum HierarchicalResultItemMatchType
	{
		Direct,
		Ancestor
	}
}
