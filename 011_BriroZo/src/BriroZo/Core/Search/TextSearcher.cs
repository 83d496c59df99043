/*
 * Returns the position of the first non-null string that contains SearchTerm, or equals it when
 * ExactMatch is set, using current-culture comparison with optional case folding; NoResults (-1)
 * means none qualified.
 */
using System.Globalization;

namespace BriroZo.Core.Search;

public class TextSearcher
{
	public const int NoResults = -1;

	public TextSearcher(string searchTerm)
	{
		SearchTerm = searchTerm;
	}

	public string SearchTerm { get; }

	public bool IgnoreCase { get; set; }
	public bool ExactMatch { get; set; }

	public int Search(params string?[] values)
		=> this.Search((IEnumerable<string?>) values);

	public int Search(IEnumerable<string?> values)
	{
		foreach (var (index, textToSearch) in values.Enumerated())
		{
			if (textToSearch is null) continue;

			if (ExactMatch)
			{
				var comparison = IgnoreCase
					                 ? StringComparison.CurrentCultureIgnoreCase
					                 : StringComparison.CurrentCulture;

				if (string.Equals(SearchTerm, textToSearch, comparison))
					return index;

				continue;
			}

			if (IndexOfSearchTermIn(textToSearch) >= 0)
				return index;
		}

		return NoResults;
	}

	public int IndexOfSearchTermIn(string textToSearch)
	{
		if (textToSearch == null)
			return NoResults;

		var opts = IgnoreCase
			           ? CompareOptions.IgnoreCase
			           : CompareOptions.None;

		var ci = CultureInfo.CurrentCulture.CompareInfo;

		// CompareInfo.IndexOf returns -1 when absent and 0 for an empty SearchTerm, so an empty
		// term matches any non-null text.
		var indexOf = ci.IndexOf(textToSearch, SearchTerm, opts);

		return indexOf;
	}
}
