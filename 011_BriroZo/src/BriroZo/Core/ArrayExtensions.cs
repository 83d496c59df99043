namespace BriroZo.Core;

/// <summary>
/// Extension methods for the System.Array class, as well as its generic counterpart, T[].
/// </summary>
public static class ArrayExtensions
{
    #region Generic

    /// <summary>
    /// Initializes an array for each element with an initial value.
    /// </summary>
    /// <typeparam name="T">The element type.</typeparam>
    /// <param name="array">The array.</param>
    /// <param name="initialValue">The initial value.</param>
    /// <returns>The array.</returns>
    public static T[] Initialize<T>(this T[] array, T initialValue)
    {
        // Fills the array in place and returns the same instance so the call can be chained.
        foreach (int index in CustomRanges.Definitions.IndicesFor(array.Length))
        {
            array[index] = initialValue;
        }
        return array;
    }

    /// <summary>
    /// Attempts to retrieve an element from a given index, returning a default value if
    /// the index is out of range.
    /// </summary>
    /// <typeparam name="T">The element type.</typeparam>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    /// <param name="defaultValue">The default value provided when the index is out of range.</param>
    /// <returns>The retrieved element at <paramref name="index"/>, or <paramref name="defaultValue"/> if <paramref name="index"/> is not in range.</returns>
    public static T TryGet<T>(this T[] array, int index, T defaultValue)
    {
        // A negative index and an index equal to Length both fall back rather than throw.
        if (index >= 0 && index < array.Length)
        {
            return array[index];
        }
        return defaultValue;
    }

    /// <summary>
    /// Attempts to retrieve an element from a given index, using <see langword="default"/>(<typeparamref name="T"/>)
    /// if the index is out of range.
    /// </summary>
    /// <typeparam name="T">The element type.</typeparam>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    /// <returns>The retrieved element at <paramref name="index"/>,
    /// or <see langword="default"/>(<typeparamref name="T"/>) if <paramref name="index"/> is not in range.</returns>
    public static T? TryGet<T>(this T[] array, int index)
    {
        // For reference types an out-of-range index gives null, which the caller cannot tell apart
        // from a stored null.
        if (index >= 0 && index < array.Length)
        {
            return array[index];
        }
        return default(T);
    }

    #endregion
}
