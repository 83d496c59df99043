using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System;

/// <summary>
/// General extensions over IEnumerable&lt;T&gt;. Unlike most LINQ operators, the ForEach methods
/// run immediately.
/// </summary>
public static class IEnumerableTExtensions
{
    /// <summary>
    /// Performs a functionless action for each element in an <see cref="IEnumerable{T}"/> instance.
    /// </summary>
    /// <typeparam name="T">Type of element in collection.</typeparam>
    /// <param name="items">Items to perform the action on.</param>
    /// <param name="action">An action to take on each item.</param>
    /// <returns><paramref name="items"/>.</returns>
    public static IEnumerable<T> ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        // Enumerates items fully at the call, unlike deferred LINQ operators.
        foreach (var current in items)
            action(current);

        // Returns the original sequence, not a buffered copy. Enumerating the result again re-runs
        // a lazy source and its side effects.
        return items;
    }

    /// <summary>
    /// Performs a functionless action for each element in an <see cref="IEnumerable{T}"/> instance.
    /// </summary>
    /// <typeparam name="T">Type of element in collection.</typeparam>
    /// <param name="items">Items to perform the action on.</param>
    /// <param name="action">An action to take on each item. Passes the index of the iteration as the second parameter.</param>
    /// <returns><paramref name="items"/>.</returns>
    public static IEnumerable<T> ForEach<T>(this IEnumerable<T> items, Action<T, int> action)
    {
        // The index starts at zero and counts every element passed to action.
        var i = 0;
        foreach (var item in items)
            action(item, i++);

        return items;
    }

    /// <summary>
    /// Converts an enumerable set of values to a <see cref="HashSet{T}"/>.
    /// </summary>
    /// <typeparam name="T">Type of items in <see cref="IEnumerable{T}"/> collection.</typeparam>
    /// <param name="items">An enumerable collection to transform.</param>
    /// <param name="includeNulls">Indicates if null values should be included in the <see cref="HashSet{T}"/>.</param>
    /// <returns>A new <see cref="HashSet{T}"/>.</returns>
    public static HashSet<T> ToHashSet<T>(this IEnumerable<T> items, bool includeNulls = false)
    {
        // Uses the default equality comparer, so duplicates collapse to one entry.
        var hashSet = new HashSet<T>();
        // For value types, s != null is always true, so includeNulls has no effect. When nulls are
        // included, the set holds at most one.
        foreach (var s in items)
            if (s != null || includeNulls)
                hashSet.Add(s);

        return hashSet;
    }

    /// <summary>
    /// Creates an enumerable collection of tuples containing an index and the item of each element in the <paramref name="items"/> collection.
    /// Useful for dealing with jobs that need some state of an index in addition to the actual value; i.e. defining index information
    /// in an enum definition.
    /// <para>If <paramref name="startsWithOne"/> is omitted or set to false, index will begin at <c>0</c></para>
    /// <para>If <paramref name="startsWithOne"/> is set to true, index will begin at <c>1</c></para>
    /// <para>For example:</para>
    /// <code>
    /// var externalMap = new[] { "one", "two", "three" };
    /// foreach(var (index, item) in externalMap.Enumerated())
    /// {
    ///     Console.WriteLine(index); // 0 then 1 then 2
    ///     Console.WriteLine(item);  // "one" then "two" then "three"
    /// }
    /// foreach (var (index, item) in externalMap.Enumerated(true)) // begin at 1
    /// {
    ///     Console.WriteLine(index); // 1 then 2 then 3
    ///     Console.WriteLine(item);  // "one" then "two" then "three"
    /// }
    /// </code>
    /// </summary>
    /// <typeparam name="T">Type of item contained by <paramref name="items"/>.</typeparam>
    /// <param name="items">An enumerable collection of items.</param>
    /// <param name="startsWithOne">Indicate if the return index tuple should start at <c>1</c> instead of <c>0</c></param>
    /// <returns>A collection of tuples. Item1 is the index position, and Item2 is the item.</returns>
    public static IEnumerable<(int, T)> Enumerated<T>(this IEnumerable<T> items, bool startsWithOne = false)
    {
        // This offset is added to Select's zero-based index, so startsWithOne yields 1, 2, 3 for
        // three items.
        var startIndex = startsWithOne ? 1 : 0;
        // Deferred: nothing is enumerated until the result is consumed, and each consumption
        // enumerates items again.
        return items.Select((item, index) => (startIndex + index, item));
    }

    /// <summary>
    /// Separates and concatenates the elements of a collection together using a provided function.
    /// <para>
    /// This function uses a <see cref="StringBuilder"/> to concatenate strings together, which is more optimal than the built-in <see cref="Enumerable"/>
    /// extension <see cref="Enumerable.Aggregate{TSource}(IEnumerable{TSource}, Func{TSource, TSource, TSource})"/>.
    /// </para>
    /// </summary>
    /// <typeparam name="T">Type of item within <paramref name="items"/>.</typeparam>
    /// <param name="items">A collection of items</param>
    /// <param name="formatFunction">A formatter function to produce the string output for each item in the collection.</param>
    /// <param name="separator">An optional separator to add between each item in the collection.</param>
    /// <returns>A concatenated string form of each item in <paramref name="items"/> with <paramref name="separator"/> between each item.</returns>
    public static string Join<T>(this IEnumerable<T> items, Func<T, string> formatFunction, string separator = ", ")
    {
        // because this does string concatenation, a stringbuilder is more optimal than using e.g Enumerator.Aggregate
        var builder = new StringBuilder();

        // Stays false until the first item is written, so separators go only between items. [1, 2,
        // 3] gives "1, 2, 3" and an empty sequence gives "".
        var skipFirst = false;

        foreach (var item in items)
        {
            if (skipFirst)
                builder.Append(separator);

            // A null result from formatFunction appends nothing, though the separator before it is
            // still written.
            var output = formatFunction(item);

            builder.Append(output);

            skipFirst = true;
        }

        return builder.ToString();
    }

    /// <summary>
    /// Takes a sentence of strings and joins them together with the word "and" while limiting usage of the <see cref="string.Join(char,string[])"/> method
    /// and using commas, and "and". The appropriate commas and "and" usage are placed based on the language rules. Empty array results in an empty string.
    /// </summary>
    /// <param name="items">Items to join via a sentence.</param>
    /// <param name="useOxfordComma">Indicates if the Oxford comma should be used when joining three or more items together.</param>
    /// <returns>The sentence.</returns>
    public static string SentenceJoin(this IEnumerable<string> items, bool useOxfordComma = false)
    {
        // Materializes once so Length and indexing below do not re-enumerate. An array argument is
        // used as is.
        var enumerable = items as string[] ?? items.ToArray();
        var count = enumerable.Length;
        var finalDelimiter = useOxfordComma ? ", and " : " and ";

        // ["a", "b", "c"] gives "a, b and c", or "a, b, and c" with the Oxford comma. Two items
        // never take a comma.
        return count switch
        {
            0 => string.Empty,
            1 => enumerable[0],
            2 => $"{enumerable[0]} and {enumerable[1]}",
            _ => string.Join(", ", items.Take(count - 1)) + finalDelimiter + enumerable[count - 1]
        };
    }
}
