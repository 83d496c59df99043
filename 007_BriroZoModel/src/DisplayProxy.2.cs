using System.Collections.Generic;
using System.Linq;

namespace BriroZo.Model;

/// <summary>
/// Provides a base class for objects that wrap a display name and expose it for UI purposes. 
/// </summary>
/// <remarks>
/// This class is typically used to represent items in user interfaces where a human-readable
/// label is required, while the underlying item may have a different identity or type.
/// Derived classes can store additional data related to the displayed item.
/// </remarks>
public record DisplayProxy(string DisplayName)
{
    /// <summary>
    /// Lets a plain string stand where a DisplayProxy is expected, as the special cases below do.
    /// </summary>
    public static implicit operator DisplayProxy(string displayName) => new(displayName);

    #region Static Special Cases

    /// <summary>
    /// Gets a special instance representing no value or the absence of a selection.
    /// </summary>
    public static DisplayProxy None = (DisplayProxy)"[None]";

    /// <summary>
    /// Stands for a value that exists but holds nothing, unlike None.
    /// </summary>
    public static DisplayProxy Empty = (DisplayProxy)"[Empty]";

    /// <summary>
    /// Stands for a value not yet given.
    /// </summary>
    public static DisplayProxy NotSet = (DisplayProxy)"[Not Set]";

    // Used as the first item in a list to prompt the user to make a selection.
    public static DisplayProxy PleaseSelect = (DisplayProxy)"[Please Select]";
    #endregion Static Special Cases
}

/// <summary>
/// Represents an item with a user-friendly display name for use in UI elements such as lists or dropdowns.
/// </summary>
/// <remarks>
/// DisplayProxy is useful when you need to present a business object or data item in a UI component
/// using a separate, human-readable label. The underlying item can be of any type, allowing for
/// flexible integration with existing data models. Equality is determined by both the item
/// and the display name, meaning two DisplayProxy instances are equal only if both properties match.
/// </remarks>
/// <typeparam name="T">The type of the item to be displayed and stored.</typeparam>
/// <param name="Item">The underlying object represented by this display proxy.</param>
/// <param name="DisplayName">The user-friendly string to display for the item.</param>
public sealed record DisplayProxy<T>(T Item, string DisplayName) : DisplayProxy(DisplayName);

/// <summary>
/// Helpers for turning model items into labelled list entries.
/// </summary>
public static class DisplayProxyExtensions
{
    /// <summary>
    /// Converts a sequence of items to a sequence of <see cref="DisplayProxy{T}" /> objects using the specified
    /// display name selector.
    /// </summary>
    /// <typeparam name="T">The type of the source items.</typeparam>
    /// <param name="items">The sequence of items to transform into display proxies. Cannot be null.</param>
    /// <param name="displayNameSelector">A function that returns the display name for each item. Cannot be null.</param>
    /// <returns>An <see cref="IEnumerable{T}" /> of <see cref="DisplayProxy{T}" /> objects, each representing an item and its
    /// corresponding display name.</returns>
    public static IEnumerable<DisplayProxy<T>> GetDisplayProxies<T>(
        this IEnumerable<T> items,
        Func<T, string> displayNameSelector) =>
        items.Select(item => new DisplayProxy<T>(item, displayNameSelector(item)));
}
