using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TorraRa.Model;

/// <summary>
/// Pairs a library format with the text shown for it; instances come only from GetInfo, so display
/// strings live in one place.
/// </summary>
public record LibraryFormatInfo(LibraryFormat Format, string DisplayName, string Description)
{
    /// <summary>
    /// Indicates whether a <see cref="LibraryTemplateType"/> is required for the current <see cref="Format"/>.
    /// </summary>
    public bool RequiresTemplateType => Format == LibraryFormat.MultiTemplate;

    /// <summary>
    /// Order here is the order formats are offered; a new LibraryFormat value must be added here
    /// and to GetInfo, or GetInfo throws.
    /// </summary>
    public static LibraryFormatInfo[] All { get; } = [ LibraryFormat.SingleTemplate.GetInfo(), LibraryFormat.MultiTemplate.GetInfo() ];

    public static LibraryFormatInfo Default { get; } = LibraryFormat.SingleTemplate.GetInfo();
}

/// <summary>
/// Provides extension methods for the <see cref="LibraryFormat"/> enu.
/// </summary>
public static class LibraryFormatExtensions
{
    /// <summary>
    /// Get the info for the specified <see cref="LibraryFormat"/> enum.
    /// </summary>
    /// <param name="format">The format being normalized.</param>
    /// <returns>The <see cref="LibraryFormatInfo"/>.</returns>
    /// <exception cref="LibraryFormatException"></exception>
    public static LibraryFormatInfo GetInfo(this LibraryFormat format)
    {
        // Any value outside the two known formats, such as a cast integer, throws
        // LibraryFormatException rather than returning a fallback.
        return format switch
        {
            LibraryFormat.SingleTemplate => new(format, "Single Template", "The library represents a template for a single item."),
            LibraryFormat.MultiTemplate => new(format, "Multiple Templates", "The library contains templates for multiple item types, organized by root categories."),
            _ => throw new LibraryFormatException(format)
        };
    }
}

/// <summary>
/// Represents an exception that is thrown when an invalid enum value is passed to a
/// method or property expecting a <see cref="LibraryFormat"/> enumition.
/// </summary>
/// <param name="format">The format.</param>
public class LibraryFormatException(LibraryFormat format) : InvalidEnumArgumentException(nameof(format), (int)format, typeof(LibraryFormat))
{ }
