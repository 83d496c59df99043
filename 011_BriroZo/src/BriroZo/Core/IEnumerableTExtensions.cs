/*
 * Extension members over sequences: eager ForEach loops, set building, numbering and text joining.
 */
using System.Text;

namespace BriroZo.Core;

public static class IEnumerableTExtensions
{
    extension<T>(IEnumerable<T> items)
    {
        // Runs the action on each item at once and returns the same sequence, so a lazy source
        // runs again if enumerated later.
        public IEnumerable<T> ForEach(Action<T> action)
        {
            foreach (var item in items)
            {
                action.Invoke(item);
            }
            return items;
        }

        public IEnumerable<T> ForEach(Action<T, int> action)
        {
            // The index counts from zero and goes up once per item.
            int index = 0;
            foreach (var item in items)
            {
                action.Invoke(item, index++);
            }
            return items;
        }

        public HashSet<T> ToHashSet(bool includeNulls = false)
        {
            var hashSet = new HashSet<T>();
            foreach (var item in items)
            {
                // Nulls are skipped unless includeNulls is set. The set uses the default equality
                // comparer.
                if (item is not null || includeNulls)
                {
                    hashSet.Add(item);
                }
            }
            return hashSet;
        }

        public IEnumerable<(int Index, T Item)> Enumerated(bool startsWithOne = false)
        {
            // For example, ["a", "b"] with startsWithOne gives (1, "a") and (2, "b").
            var startIndex = startsWithOne ? 1 : 0;
            return items.Select((item, index) => (startIndex + index, item));
        }

        public string Join(Func<T, string> formatFunction, string separator = ", ")
        {
            var sb = new StringBuilder();
            bool first = true;
            foreach (var item in items)
            {
                // The separator goes only between items, so an empty sequence gives "" and one
                // item gives that item alone.
                if (!first)
                {
                    sb.Append(separator);
                }
                var itemFormatted = formatFunction(item);
                sb.Append(itemFormatted);
                first = false;
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Joins strings as in prose. ["a", "b", "c"] gives "a, b and c", or "a, b, and c" with the
    /// Oxford comma.
    /// </summary>
    public static string SentenceJoin(
        this IEnumerable<string> items,
        bool useOxfordComma = false)
    {
        // An array is reused as it is; any other sequence is copied into an array once.
        var array = items as string[] ?? items.ToArray();
        int itemCount = array.Length;
        string lastSeparator = useOxfordComma ? ", and " : " and ";

        // Two items always use " and " with no comma, whatever useOxfordComma says.
        return itemCount switch
        {
            0 => string.Empty,
            1 => array[0],
            2 => array[0] + " and " + array[1],
            _ => string.Join(", ", items.Take(itemCount - 1)) + lastSeparator + array[^1],
        };
    }
}
