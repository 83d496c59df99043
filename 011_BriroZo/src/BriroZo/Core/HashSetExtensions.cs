/*
 * Adds several values to a hash set. The set itself drops duplicates.
 */
namespace BriroZo.Core;

public static class HashSetExtensions
{
    public static void AddMany<T>(this HashSet<T> hashSet, params T[] values)
    {
        // The ForEach used here runs at once and ignores what Add returns.
        values.ForEach(value => hashSet.Add(value));
    }

    public static void AddMany<T>(this HashSet<T> hashSet, IEnumerable<T> values)
    {
        values.ForEach(value => hashSet.Add(value));
    }
}
