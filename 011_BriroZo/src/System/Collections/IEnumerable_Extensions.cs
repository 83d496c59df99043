/*
 * Extension helpers for the non-generic IEnumerable: emptiness tests, string joining, side-effect
 * iteration, hash-set conversion, membership, type uniformity, and prepending or appending items.
 * IsEmpty and NullIfEmpty build on Any, which pulls at most one element. The first Join overload
 * forwards to the second with no format function. PrefixedWith and SuffixedWith are lazy
 * iterators, so neither source is read until the result is enumerated.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Collections;

public static class IEnumerable_Extensions
{
	public static bool Any(this IEnumerable iEnumerable)
	{
		if (iEnumerable == null)
			throw new ArgumentNullException(nameof(iEnumerable));
		// Only one MoveNext is needed. The using block disposes the enumerator when it implements
		// IDisposable and does nothing when the as-cast yields null.
		var enumerator = iEnumerable.GetEnumerator();
		using (enumerator as IDisposable)
			return enumerator.MoveNext();
	}

	public static bool IsEmpty(this IEnumerable iEnumerable)
	{
		return !iEnumerable.Any();
	}

	public static T? NullIfEmpty<T>(this T target)
		where T : class, IEnumerable
	{
		return target.IsEmpty() ? null : target;
	}

	public static string Join(this IEnumerable items, string separator = ", ", bool includeNullsInResults = false, string nullReplacementValue = "{x:Null}")
	{
		return items.Join(null, separator, includeNullsInResults, nullReplacementValue);
	}

	public static string Join(this IEnumerable items, Func<object?, string?>? formatFunction, string? separator = ", ", bool includeNullsInResults = false, string? nullReplacementValue = "{x:Null}")
	{
		var stringBuilder = new Text.StringBuilder();
		var isFirst = true;
		foreach (var item in items)
		{
			// A null from formatFunction or ToString counts as a null item. Example: [1, null, 3]
			// gives "1, 3" by default, or "1, {x:Null}, 3" when includeNullsInResults is true.
			var formattedItemValue = (formatFunction is not null) ? formatFunction(item) : item?.ToString();

			if (formattedItemValue is not null || includeNullsInResults)
			{
				// isFirst changes only after something is appended, so skipped nulls never produce
				// a leading or doubled separator.
				if (isFirst == false)
					stringBuilder.Append(separator);

				stringBuilder.Append(formattedItemValue ?? nullReplacementValue);
				isFirst = false;
			}
		}
		return stringBuilder.ToString();
	}

	public static IEnumerable ForEach(this IEnumerable items, Action<object?> action)
	{
		foreach (var item in items)
			action(item);
		// The whole sequence is walked before the same instance is returned, so a lazy source is
		// enumerated again by whoever consumes the result.
		return items;
	}

	public static Collections.Generic.HashSet<object> ToHashSet(this IEnumerable items, bool includeNulls = false)
	{
		var hashSet = new Collections.Generic.HashSet<object>();
		foreach(var item in items)
		{
			// Nulls are left out unless includeNulls is set; equal items collapse to one entry
			// under the default object equality.
			if (item is not null || includeNulls)
				hashSet.Add(item);
		}
		return hashSet;
	}

	public static bool Contains<T>(this Generic.IEnumerable<T?> items, T? item)
	{
		if (items is null)
			return false;

		foreach (var x in items)
		{
			if (Equals(x, item))
				return true;
		}
		return false;
	}

	public static bool IsHomogeneous(this IEnumerable items)
	{
		// OfType drops nulls, so an empty or all-null sequence yields zero types and returns
		// false. One type among the non-null items returns true.
		var distinctTypes = items.OfType<object>().Select(item => item.GetType()).Distinct().ToList();
		return distinctTypes.Count == 1;
	}

	public static IEnumerable PrefixedWith(this IEnumerable items, params object[] prefixItems)
	{
		foreach (var item in prefixItems)
			yield return item;

		foreach (var item in items)
			yield return item;
	}

	public static IEnumerable SuffixedWith(this IEnumerable items, params object[] suffixItems)
	{
		foreach (var item in items)
			yield return item;

		foreach (var item in suffixItems)
			yield return item;
	}
}
