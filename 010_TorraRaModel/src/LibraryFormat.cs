using System.ComponentModel;

namespace TorraRa.Model;

/// <summary>
///     Determines the organization of the library contents and semantics for the Category hierarchy.
/// </summary>
public enum LibraryFormat
{
    /// <summary>
    ///     The library is organized as a single template for a single item. Root level categories are groupings of the whole.
    /// </summary>
    SingleTemplate,

    /// <summary>
    ///     The library contains templates for multiple item types, each of which is organized by root categories, and which <see cref="Category" /> has a child report item
    ///     <see cref="Category" />.
    /// </summary>
    MultiTemplate
}

public record LibraryFormatInfo(LibraryFormat Format, string DisplayName, string Description)
{
    /// <summary>
    /// A new LibraryFormat member needs a case in GetInfo and an entry here. GetInfo throws for any
    /// value it does not list.
    /// </summary>
    public static LibraryFormatInfo[] All { get; } = [LibraryFormat.SingleTemplate.GetInfo(), LibraryFormat.MultiTemplate.GetInfo()];
    public static LibraryFormatInfo Default { get; } = LibraryFormat.SingleTemplate.GetInfo();
    /// <summary>
    /// Matches Library.LibraryFormat, which is MultiTemplate exactly when LibraryTemplateType is
    /// non-null.
    /// </summary>
    public bool RequiresTemplateType => Format == LibraryFormat.MultiTemplate;
}

public static class LibraryFormatExtensions
{
    public static LibraryFormatInfo GetInfo(this LibraryFormat format) => format switch
    {
        LibraryFormat.SingleTemplate => new(format, "Single Template", "The library represents a template for a single item."),
        LibraryFormat.MultiTemplate => new(format, "Multiple Templates", "The library contains templates for multiple item types, organized by root categories."),
        _ => throw new LibraryFormatException(format)
    };
}

/// <summary>
/// Carries the raw integer, e.g. 5 for an undeclared (LibraryFormat)5.
/// </summary>
public class LibraryFormatException(LibraryFormat format) : InvalidEnumArgumentException(nameof(format), (int)format, typeof(LibraryFormat));
