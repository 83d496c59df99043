using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

/// <summary>
/// ConditionalWeakTable related extension methods grouped into a custom static class
/// </summary>
public static class ConditionalWeakTableExtensions {
    /// <summary>
    /// Returns null when the key has no entry. Unlike GetValue, nothing is added to the table.
    /// </summary>
    public static TValue? GetValueIfExists<TWeakKey, TValue> 
            (
                    this ConditionalWeakTable<TWeakKey, TValue> conditionalWeakTable,
                    TWeakKey weakKey )
            where TValue : class
            where TWeakKey : class
        => conditionalWeakTable!.TryGetValue(weakKey, out TValue? retrievedValue) == false ? null : retrievedValue;
}
