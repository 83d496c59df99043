using System.Linq;

namespace System;

/// <summary>
/// Extensions for <see cref="byte"/>s.
/// </summary>
public static class ByteExtensions
{
    /// <summary>
    /// Represents this byte is a hexadecimal string.
    /// </summary>
    /// <param name="thisByte">A byte.</param>
    /// <returns>The hexadecimal representation of the byte.</returns>
    public static string AsHex(this byte thisByte) => $"{thisByte:x2}";

    /// <summary>
    /// Represents this array of bytes as a string of hexadecimal values, optionally with a separator between each value.
    /// </summary>
    /// <param name="bytes">Bytes to parse into hexadecimal.</param>
    /// <param name="separator">An optional string used to separate each hexadecimal value in the returned string.</param>
    /// <returns>The hexadecimal representation of the collection of bytes.</returns>
    public static string AsHex(this byte[] bytes, string separator = " ") => string.Join(separator, bytes.Select(AsHex));

    /// <summary>
    /// Represents a byte as an 8-bit ascii character.
    /// </summary>
    /// <param name="thisByte">A byte.</param>
    /// <returns>A single ascii character.</returns>
    public static string AsAscii(this byte thisByte) => ((char) thisByte).ToString();

    /// <summary>
    /// Represents this array of bytes as a string of ascii values, optionally with a separator between each value.
    /// </summary>
    /// <param name="bytes">Bytes to parse into a string.</param>
    /// <param name="separator">An optional string used to separate each character value in the returned string.</param>
    /// <returns>The string representation of the collection of bytes.</returns>
    public static string AsAscii(this byte[] bytes, string separator = " ") => string.Join(separator, bytes.Select(AsAscii));
}
