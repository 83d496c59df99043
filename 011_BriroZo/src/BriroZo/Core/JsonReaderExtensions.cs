using System.Diagnostics;
using Newtonsoft.Json;

namespace BriroZo.Core;

/// <summary>
/// Extension methods for Newtonsoft.Json.JsonReader, used during deserialization from JSON to an
/// instance or library of instances.
/// </summary>
public static class JsonReaderExtensions
{
    /// <summary>
    /// Validates the current token to be a given type, an error being thrown if false, and optionally advancing
    /// the reader to the next token if true
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="tokenType"></param>
    /// <exception cref="Exception"></exception>
    [DebuggerHidden]
    public static void ValidateToken(this JsonReader reader, JsonToken tokenType, bool advance = true)
    {
        // Throws a plain Exception, so callers cannot catch a token mismatch by a narrower type.
        if (reader.TokenType != tokenType)
        {
            throw new Exception($"Expected a {tokenType} but found a {reader.TokenType}");
        }
        // With advance false, the reader stays on the checked token so the caller can still read
        // its value.
        if (advance)
        {
            reader.Read();
        }
    }

    /// <summary>
    /// Verifies that the current token is a <see cref="JsonToken.PropertyName"/> matching the given <paramref name="propertyName"/>,
    /// advancing the reader to the property value if successful
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="propertyName"></param>
    /// <exception cref="Exception"></exception>
    [DebuggerHidden]
    public static void ValidatePropertyNamed(this JsonReader reader, string propertyName)
    {
        reader.ValidateToken(JsonToken.PropertyName, false);
        // A PropertyName token's Value is the name as a string, which is already guaranteed by the
        // check above.
        string value = (string)reader.Value!;
        if (value != propertyName)
        {
            throw new Exception("Expected property " + propertyName + " but found property " + value);
        }
        reader.Read();
    }

    /// <summary>
    /// Verifies that the current token is a <see cref="JsonToken.PropertyName"/> matching the given <paramref name="propertyName"/>,
    /// then reads a value of the given type if successful, advancing the reader to the token following the property value.
    /// </summary>
    /// <typeparam name="T">The value type to read</typeparam>
    /// <param name="reader"></param>
    /// <param name="propertyName"></param>
    /// <exception cref="Exception"></exception>
    [DebuggerHidden]
    public static T ReadPropertyNamed<T>(this JsonReader reader, string propertyName)
    {
        reader.ValidatePropertyNamed(propertyName);
        // This is an unboxing cast, so T must match the stored type exactly. Newtonsoft reads
        // integers as long, so asking for int throws InvalidCastException.
        T value = (T)reader.Value!;
        // Leaves the reader on the token after the value, ready for the next property.
        reader.Read();
        return value;
    }

    /// <summary>
    /// Reads the JSON reader ahead by the given count, with the first being read starting at the current position
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="count"></param>
    [DebuggerHidden]
    public static void Read(this JsonReader reader, int count)
    {
        // Read's return value is ignored, so reading past the end of the input does not stop the
        // loop.
        if (count < 1) throw new Exception("count must be one or greater");
        for (int i = 0; i < count; ++i)
        {
            reader.Read();
        }
    }
}
