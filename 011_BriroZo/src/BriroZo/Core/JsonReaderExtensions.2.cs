using System;
using System.Diagnostics;
using Newtonsoft.Json;

namespace BriroZo.Core;

/// <summary>
/// Extensions and convenience methods for the <see cref="JsonReader"/> type. Primarily contains
/// helpers for validationg that the reader is at the expected token, property, etc..
/// </summary>
public static class JsonReaderExtensions
{
    /// <summary>
    /// Validates that the reader is currently at a token with the specified <paramref name="tokenType"/>, throwing
    /// an exception if this is not the case. Since the vast majority of the time, whenever validating
    /// a token you will simply be replacing a token, and advancing the reader is probably the next
    /// thing you'll do anyway, this function will, by default, advance the reader by one, set using
    /// <paramref name="advance"/>.
    /// </summary>
    /// <param name="reader">A <see cref="JsonReader"/>.</param>
    /// <param name="tokenType">An expected token type.</param>
    /// <param name="advance">Indicates if we should advance the reader by one.</param>
    /// <exception cref="Exception">Thrown when the reader is not at the expected token type.</exception>
    [DebuggerHidden]
    public static void ValidateToken(this JsonReader reader, JsonToken tokenType, bool advance = true)
    {
        // The token is checked before anything moves, so on failure the reader is still at the
        // offending token. The message names both token types.
        if (reader.TokenType != tokenType)
            throw new Exception($"Expected a {tokenType} but found a {reader.TokenType}");

        // The result of Read is ignored, so reaching the end of input is not reported here.
        if (advance)
            reader.Read();
    }

    /// <summary>
    /// Validates that the reader is currently at a property with the given <paramref name="propertyName"/>.
    /// </summary>
    /// <param name="reader">A <see cref="JsonReader"/>.</param>
    /// <param name="propertyName">An expected property name.</param>
    /// <exception cref="Exception">Thrown when the reader is at a property that does not match <paramref name="propertyName"/>.</exception>
    [DebuggerHidden]
    public static void ValidatePropertyNamed(this JsonReader reader, string propertyName)
    {
        // advance is false so that reader.Value still holds the property name for the comparison
        // below.
        ValidateToken(reader, JsonToken.PropertyName, false);

        // For a PropertyName token, Newtonsoft.Json puts the name string in Value.
        var actualPropertyName = (string) reader.Value!;

        if (actualPropertyName != propertyName)
            throw new Exception($"Expected property {propertyName} but found property {actualPropertyName}");

        // Moves onto the property's value, which is where ReadPropertyNamed expects to be.
        reader.Read();
    }

    /// <summary>
    /// Validates that the reader is current at a property with the given name, and then advances the reader by one,
    /// returning the current token value.
    /// </summary>
    /// <typeparam name="T">Expected type of the property.</typeparam>
    /// <param name="reader">A <see cref="JsonReader"/>.</param>
    /// <param name="propertyName">An expected property name.</param>
    /// <returns>the value of the given property.</returns>
    /// <exception cref="Exception">Thrown when the reader is at a property that does not match <paramref name="propertyName"/>.</exception>
    [DebuggerHidden]
    public static T ReadPropertyNamed<T>(this JsonReader reader, string propertyName)
    {
        reader.ValidatePropertyNamed(propertyName);
        // This is a direct unboxing cast, so T must match the boxed type exactly. JsonTextReader
        // reads integers as long, so ReadPropertyNamed<int> on an integer throws
        // InvalidCastException.
        var value = (T) reader.Value!;
        // Leaves the reader on the token after the value, ready for the next property.
        reader.Read();
        return value;
    }

    /// <summary>
    /// Reads the JSON reader for a given number of tokens.
    /// </summary>
    /// <param name="reader">A <see cref="JsonReader"/> instance.</param>
    /// <param name="count">A number of tokens to read.</param>
    /// <exception cref="Exception">Thrown when <paramref name="count"/> is not one or greater.</exception>
    [DebuggerHidden]
    public static void Read(this JsonReader reader, int count)
    {
        // Zero and negative counts are rejected rather than treated as a no-op.
        if (count < 1)
            throw new Exception("count must be one or greater");

        for (var i = 0; i < count; i++)
        {
            reader.Read();
        }
    }
}
