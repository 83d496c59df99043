/*
 * Gathers validation messages from an IDataErrorInfo object.
 */
using System.ComponentModel;

// ReSharper disable once CheckNamespace

public static class IDataErrorInfoExtensions {
    public static string[] GetErrors (this IDataErrorInfo item) {
        string[] propertyNames = item.GetType().GetProperties().Select(p => p.Name).ToArray();
        // Queries the indexer once per public property, appends the object-level Error, then drops
        // blank messages.
        return propertyNames.Select(p => item[p]).Append(item.Error).Where(e => !string.IsNullOrWhiteSpace(e)).ToArray();
    }

    /// <summary>
    /// Duplicates are removed before joining with newlines.
    /// </summary>
    public static string? GetErrorText (this IDataErrorInfo item)
        => item.GetErrors().Distinct().Join("\n").TrimToNull();

}
