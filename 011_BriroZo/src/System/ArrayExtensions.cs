using BriroZo.Core.CustomRanges;

namespace System;

/// <summary>
/// Extensions for the <see cref="Array"/> type.
/// </summary>
public static class ArrayExtensions
{
    /// <summary>
    /// Sets every element of an array to the initial value.
    /// </summary>
    /// <typeparam name="T">Type of array element.</typeparam>
    /// <param name="array">Array to initialize.</param>
    /// <param name="initialValue">Initial value.</param>
    /// <returns><paramref name="array"/>.</returns>
    public static T[] Initialize<T>(this T[] array, T initialValue)
    {
        // For reference types every slot receives the same instance, so changing one element's
        // state shows through all of them.
        foreach (var i in Definitions.IndicesFor(array.Length))
            array[i] = initialValue;

        // The same array is returned so calls can chain. For example, new int[3].Initialize(7)
        // gives {7, 7, 7}.
        return array;
    }

    /// <summary>
    /// Attempts to get a value from an array, returning the default value if the index is out of bounds.
    /// </summary>
    /// <typeparam name="T">Type of array element.</typeparam>
    /// <param name="array">Array to hold data.</param>
    /// <param name="index">Index in array to get.</param>
    /// <param name="defaultValue">Default value to return on failure.</param>
    /// <returns>The value at <paramref name="index"/> if it exists, or <paramref name="defaultValue"/>.</returns>
    public static T TryGet<T>(this T[] array, int index, T defaultValue) =>
        index < 0 || index >= array.Length ? defaultValue : array[index];

    /// <summary>
    /// Attempts to get a value from an array, returning the default value for <typeparamref name="T"/> if the index is out of bounds.
    /// </summary>
    /// <typeparam name="T">Type of array element.</typeparam>
    /// <param name="array">Array to hold data.</param>
    /// <param name="index">Index in array to get.</param>
    /// <returns>The value at <paramref name="index"/> if it exists, or the default value for <typeparamref name="T"/>.</returns>
    public static T TryGet<T>(this T[] array, int index) =>
        index < 0 || index >= array.Length ? default : array[index];
}
