/*
 * Wraps a display name for a UI list entry, optionally paired with an item. As records, two
 * proxies of the same type and name compare equal.
 */
namespace BriroZo.Model;

public record DisplayProxy(string DisplayName)
{
    public string DisplayName { get; init; } = DisplayName;

    public static implicit operator DisplayProxy(string displayName) => new
    (
        DisplayName: displayName
    );

    /// <summary>
    /// These sentinel entries are made through the implicit string conversion; for example,
    /// "[None]" becomes a DisplayProxy with that name.
    /// </summary>
    public static DisplayProxy None = "[None]";
    public static DisplayProxy Empty = "[Empty]";
    public static DisplayProxy NotSet = "[Not Set]";
    public static DisplayProxy PleaseSelect = "[Please Select]";
}

public sealed record DisplayProxy<T>(T Item, string DisplayName) : DisplayProxy(DisplayName)
{
    public T Item { get; init; } = Item;
}

public static class DisplayProxyExtensions
{
    /// <summary>
    /// Deferred: the selector runs for each item only when the result is enumerated, and again on
    /// each enumeration.
    /// </summary>
    public static IEnumerable<DisplayProxy<T>> GetDisplayProxies<T>(this IEnumerable<T> items, Func<T, string> displayNameSelector) =>
        items.Select(i => new DisplayProxy<T>(i, displayNameSelector(i)));
}
