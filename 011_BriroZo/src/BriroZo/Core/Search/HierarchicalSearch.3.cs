using System.Collections;
using BriroZo.Core.Interfaces;

namespace BriroZo.Core.Search;

/// <summary>
/// Non-generic form that searches items of any type.
/// </summary>
public class HierarchicalSearch : HierarchicalSearch<object>
{
    public HierarchicalSearch(Predicate<object> predicate)
        : base(predicate)
    {
    }
}

/// <summary>Perform text based searches for lists of objects.</summary>
public class HierarchicalSearch<TItem>
{
    /// <summary>
    /// Direct: the item matched the predicate. Ancestor: only something below it matched.
    /// </summary>
    public enum HierarchicalResultItemMatchType
    {
        Direct,
        Ancestor
    }

    #region internal resources

    /// <summary>This is a recursive method. Do not use this directly, use
    /// <see cref="Search"/> method instead.</summary>
    /// <param name="branchDepth">Current depth of the branch being searched.</param>
    /// <param name="branchItemsToSearch">List of items to search within the current searem branch.</param>
    /// <param name="allResults">Caller initialized list of flat search results.  This receives all found
    /// results in a simple flat list.</param>
    private IReadOnlyList<Result> Search_Worker(int branchDepth, IEnumerable<TItem> branchItemsToSearch,
        IList<TItem> allResults, ref int searchedItemsCount)
    {
        List<Result> branchResults = new List<Result>();
        
        //we have to QUERY TO SEE IF IT'S A MATCH AT ALL before we can report on the children of the search being a match.

        foreach (var itemToMatchSearch in branchItemsToSearch)
        {
            // Counts every visited item, including nulls and non-matches.
            searchedItemsCount++;

            // A null entry is skipped along with anything that would be below it.
            if (itemToMatchSearch == null)
                continue;

            //Deal with the results anchor
            if (itemToMatchSearch.Equals(ResultsAnchorItem))
                nextMatchSetsFirstResultIndex = true;

            // A null predicate matches every item.
            bool itemMatches = Predicate?.Invoke(itemToMatchSearch) ?? true;

            if (itemMatches)
            {
                // The flat list is filled in pre-order, so a parent always comes before its
                // descendants.
                allResults.Add(itemToMatchSearch);

                // The anchor itself, or failing that the first match after it in pre-order, sets
                // the start. With matches A, anchor B (not matching), C, the start index is 1.
                if (nextMatchSetsFirstResultIndex)
                {
                    nextMatchSetsFirstResultIndex = false;
                    firstResultIndex = allResults.Count - 1;
                }
            }

            // A null child list marks a leaf; GetChildren, when set, replaces the default lookup.
            var childItemsToMatch = (GetChildren ?? DefaultGetChildren)(itemToMatchSearch);

            var temChildResults = childItemsToMatch != null ? Search_Worker(branchDepth + 1, childItemsToMatch, allResults, ref searchedItemsCount) : null;

            // A non-matching item stays in the tree as Ancestor only when some descendant matched,
            // so every match keeps its path from the root.
            if (itemMatches || (temChildResults?.Any() ?? false))
            {
                var matchType = itemMatches ? HierarchicalResultItemMatchType.Direct : HierarchicalResultItemMatchType.Ancestor;
                var branchResult = new Result(branchDepth, itemToMatchSearch, matchType, temChildResults);
                branchResults.Add(branchResult);
            }
        }

        return branchResults.AsReadOnly();
    }

    #endregion

    public delegate IEnumerable<TItem>? GetChildrenDelegate(TItem item);

    /// <summary>
    /// These fields hold per-search state, so one instance runs one search at a time.
    /// </summary>
    private int firstResultIndex = 0;
    private bool nextMatchSetsFirstResultIndex = false;

    public HierarchicalSearch(Predicate<TItem> predicate) => Predicate = predicate;

    public Predicate<TItem> Predicate { get; }

    public GetChildrenDelegate? GetChildren { get; set; }

    /// <summary>
    /// IParent&lt;TItem&gt; wins; otherwise IParent children that are not TItem are dropped;
    /// neither gives null.
    /// </summary>
    private IEnumerable<TItem>? DefaultGetChildren(TItem item)
    {
        IParent<TItem>? iParent_T = item as IParent<TItem>;
        IParent? ip = item as IParent;

        return iParent_T?.Children ?? ip?.Children.OfType<TItem>();
    }

    /// <summary>
    /// When iterating through the results of the search, the first result to show is based on which item in the matched hierarchy you have
    /// set as the ResultsAnchorItem.
    /// </summary>
    public TItem? ResultsAnchorItem { get; set; }

    /// <summary>
    /// Searches the provided collection of items and returns the output as an instance of the Results class which is a collection of matching items.
    /// </summary>
    /// <param name="searchRootItems">The collection of items to search.</param>
    /// <returns>An instance of the Results class which is a collection of matching search items.</returns>
    public Results Search(IEnumerable<TItem> searchRootItems)
    {
        ArgumentNullException.ThrowIfNull(searchRootItems, nameof(searchRootItems));
        List<TItem> foundItems = new List<TItem>();
        int searchedItemCount = 0;
        // Reset per search; stays 0 when no anchor is set or reached.
        firstResultIndex = 0;
        var hierarchicalResults = Search_Worker(0, searchRootItems, foundItems, ref searchedItemCount);
        return new Results(searchedItemCount, foundItems, hierarchicalResults, firstResultIndex);
    }

    public class Result : ObservableObject, IParent, IParent<Result>
    {
        internal Result(int depth, TItem item, HierarchicalResultItemMatchType matchType, IReadOnlyList<Result>? children)
        {
            Depth = depth;
            Item = item;
            MatchType = matchType;
            // Children is never null; a leaf gets an empty list.
            Children = children ?? new List<Result>().AsReadOnly();
        }

        public int Depth { get; }

        public TItem Item { get; }

        public HierarchicalResultItemMatchType MatchType { get; }

        public IReadOnlyList<Result> Children { get; }

        IEnumerable IParent.Children => Children;

        IEnumerable<Result> IParent<Result>.Children => Children;

        public override string ToString() => this.BuildDescription(false,
            ("Depth", Depth),
            ("MatchType", MatchType),
            ("Children", Children.Count),
            ("Item", Item));
    }

    /// <summary>
    /// The flat matches in pre-order, plus the tree of results in HierarchicalResults.
    /// </summary>
    public class Results : ReadOnlyCollection<TItem>
    {
        /// <summary>
        /// -1 means no result has been returned yet.
        /// </summary>
        int CurrentResultIndex = -1;
        int FirstResultToShowIndex;

        internal Results(int searchedItemCount, IList<TItem> allResults, IReadOnlyList<Result> hierarchicalResults,
            int firstResultToShowIndex)
            : base(allResults)
        {
            SearchedItemCount = searchedItemCount;
            HierarchicalResults = hierarchicalResults;
            FirstResultToShowIndex = firstResultToShowIndex;
        }

        public int SearchedItemCount { get; }

        public IReadOnlyList<Result> HierarchicalResults { get; }

        /// <summary>
        /// Iterates and returns the next result from the instance of the Result class. If searchBackwards is true, iterates 
        /// and returns the previous result. NOTE: The first time you iterate through the collection, you will receive the result
        /// higher up in the hierarchy based on which item you have set as the results anchor.
        /// </summary>
        /// <param name="searchBackwards">A default value of false iterates and returns the next result. If this parameter is true, iterates
        /// and returns the previous result.</param>
        /// <returns>The next result in the instance of the Results class.</returns>
        public TItem? GetNextResult(bool searchBackwards = false)
        {
            // An empty result set returns default and leaves the position unchanged.
            if (Count == 0)
                return default;

            int numResultsIndex = Count - 1;

            // Adding Count - 1 modulo Count steps back one without going negative. With Count 5
            // and first index 2: first forward gives 2, first backward gives 1, forward from 4
            // wraps to 0, backward from 0 wraps to 4.
            CurrentResultIndex = CurrentResultIndex == -1 ?
                searchBackwards ? (FirstResultToShowIndex + numResultsIndex) % Count : FirstResultToShowIndex :
                searchBackwards ? (CurrentResultIndex + numResultsIndex) % Count : (CurrentResultIndex + 1) % Count;

            return this[CurrentResultIndex];
        }
    }
}
