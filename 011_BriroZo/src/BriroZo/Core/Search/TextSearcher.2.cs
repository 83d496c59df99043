using System.Globalization;

namespace BriroZo.Core.Search;

/// <summary>Perform a simple text based search.</summary>
public class TextSearcher(string searchTerm)
{
    /// <summary>
    /// Constant void result.
    /// </summary>
    public const int NoResults = -1;

    public string SearchTerm { get; } = searchTerm;
    public bool IgnoreCase { get; set; }

    public bool ExactMatch { get; set; }

    /// <summary>Returns the index of the first value that matches the search term.</summary>
    public int Search(params string?[] values) => Search((IEnumerable<string?>)values);

    /// <summary>Returns the index of the first value that matches the search term.</summary>
    public int Search(IEnumerable<string?> values)
    {
        foreach (var (index, value) in values.Enumerated(false))
        {
            // Null values never match.
            if (value == null)
                continue;

            // Exact mode compares the whole value; otherwise the term only needs to occur inside
            // it.
            if (ExactMatch)
            {
                // Both modes use the current culture, so results can change with CurrentCulture.
                var comparison = IgnoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;

                if (string.Equals(SearchTerm, value, comparison))
                    return index;
            }
            else
            {
                //Search in this value.
                int valueResult = IndexOfSearchTermIn(value);

                //If we found something, return it.
                if (valueResult >= 0)
                    return index;
            }
        }

        // Also returned when the input is empty.
        return NoResults;
    }

    /// <summary>
    /// Returns the character position of the term, or NoResults when it is absent or the text is
    /// null.
    /// </summary>
    public int IndexOfSearchTermIn(string? textToSearch)
    {
        if (textToSearch == null)
            return NoResults;

        var compareOptions = IgnoreCase ? CompareOptions.IgnoreCase : CompareOptions.None;

        // Culture-aware comparison, the same culture rule as exact mode.
        return CultureInfo.CurrentCulture.CompareInfo.IndexOf(textToSearch, SearchTerm, compareOptions);
    }
}
