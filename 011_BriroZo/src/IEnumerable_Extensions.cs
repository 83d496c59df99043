using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

// ReSharper disable once CheckNamespace

/// <summary>
/// IEnumerable related extension methods grouped into a custom static class
/// </summary>
public static class IEnumerable_Extensions {
    /// <summary>
    /// Returns 'true' if the IEnumerable instance contains any elements and 'false' if it's empty
    /// </summary>
    public static bool Any (this IEnumerable iEnumerable) {
        // IsEmpty and NullIfEmpty go through this method, so they also throw on a null source
        // instead of reporting it as empty.
        if (iEnumerable == null) {
            throw new ArgumentNullException(nameof(iEnumerable));
        }

        // Non-generic enumerators have no Dispose, but generic ones do. The 'as' cast disposes
        // those and does nothing for the others. Only one MoveNext runs, so a lazy source produces
        // at most its first item.
        IEnumerator enumerator = iEnumerable.GetEnumerator();
        using (enumerator as IDisposable) {
            return enumerator.MoveNext();
        }
    }

    /// <summary>
    /// Returns 'true' if the target IEnumerable contains no elements and 'false' if it has one or more elements.
    /// This will be faster than using the 'Any()' or 'Count' property for large or expensive enumerations.
    /// </summary>
    public static bool IsEmpty (this IEnumerable iEnumerable)
        => !iEnumerable.Any();

    /// <summary>
    /// Returns null if the target IEnumerable contains no elements, otherwise it returns the target IEnumerable
    /// </summary>
    public static T? NullIfEmpty<T> (this T target)
            where T : class, IEnumerable
        => target.IsEmpty() ? null : target;

    /// <summary>
    /// Returns a string description of all list items separated by the 'separator'. This can be passed in or the default
    /// value is used. The 'includeNullsInResults' will add the 'nullReplacementValue' string instead of omitting a result
    /// for each null. Consequentially, items that return null from the ToString() method will also use
    /// the 'nullReplacementValue' if 'includeNullsInResults' is 'true'.
    /// </summary>
    public static string Join (
        this IEnumerable   items,
        string             separator                                   = ", ",
        bool               includeNullsInResults = false,
        string             nullReplacementValue = "{x:Null}")
        => Join(items, null, separator, includeNullsInResults, nullReplacementValue);

    /// <summary>
    /// Returns a string description of all list items separated by the 'separator'. This can be passed in or the default
    /// value is used.
    /// </summary>
    public static string Join (
        this IEnumerable   items,
        Func<object, string> formatFunction,
        string             separator                                   = ", ",
        bool               includeNullsInResults = false,
        string             nullReplacementValue = "{x:Null}") 
    {
        StringBuilder stringBuilder = new();

        // Separators go only between written items, so skipped nulls leave no doubled separators.
        // For [a, null, b] the result is "a, b", or "a, {x:Null}, b" with includeNullsInResults.
        bool wroteText = false;
        foreach (object item in items) {
            // A formatFunction that returns null is treated the same as a null item.
            string? itemAsText = formatFunction != null ? formatFunction(item) : item?.ToString();

            if (itemAsText == null && !includeNullsInResults) {
                continue;
            }

            if (wroteText) {
                stringBuilder.Append(separator);
            }

            stringBuilder.Append(itemAsText ?? nullReplacementValue);
            wroteText = true;
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns an IEnumerable with the 'prefixItems' given added before the rest of the items are enumerated
    /// </summary>
    public static IEnumerable PrefixedWith (this IEnumerable items, params object[] prefixItems) {
        // Deferred: neither list is read until enumeration starts, and 'items' is enumerated again
        // each time the result is.
        foreach (object prefixItem in prefixItems) {
            yield return prefixItem;
        }

        foreach (object item in items) {
            yield return item;
        }
    }

    /// <summary>
    /// Returns an IEnumerable with the 'suffixItems' given added after the rest of the items have been enumerated
    /// </summary>
    public static IEnumerable SuffixedWith (this IEnumerable items, params object[] suffixItems) {
        foreach (object item in items) {
            yield return item;
        }

        foreach (object suffixItem in suffixItems) {
            yield return suffixItem;
        }
    }

    /// <summary>
    /// Invokes the given action on each item in the IEnumerable and also returns the iteratee
    /// </summary>
    public static IEnumerable ForEach (this IEnumerable items, Action<object> action) {
        foreach (object item in items) {
            action(item);
        }

        // The same instance is returned, so a lazy source is enumerated again by whoever reads the
        // result.
        return items;
    }

    /// <summary>
    /// Copies all items in the enumeration into a HashSet and returns it
    /// </summary>
    public static HashSet<object> ToHashSet (this IEnumerable items, bool includeNulls = false) {
        HashSet<object> results = new();
        foreach (object item in items) {
            // Default object equality collapses duplicates, and null is stored at most once.
            if (item != null || includeNulls) {
                results.Add(item!);
            }
        }

        return results;
    }

    /// <summary>
    /// Similar to LINQ's 'Contains' method except that this never throws when 'items' is null,
    /// but rather, just returns false
    /// </summary>
    public static bool Contains<T> (this IEnumerable<T>? items, T item) {
        if (items == null) {
            return false;
        }

        foreach (T itemInList in items) {
            if (object.Equals(itemInList, item)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true if all items in the enumeration are the same type.
    /// Take a single length array for example, it would always return 'true'.
    /// </summary>
    public static bool IsHomogeneous (this IEnumerable items) {
        // OfType<object> drops nulls, so [1, null, 2] counts as homogeneous. An empty or all-null
        // sequence yields zero types and returns false.
        List<Type> distinctTypes = items
                .OfType<object>()
                .Select(item => item.GetType())
                .Distinct()
                .ToList();

        return distinctTypes.Count == 1;
    }
}
