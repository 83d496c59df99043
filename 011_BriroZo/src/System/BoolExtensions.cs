namespace System;

/// <summary>
/// Extensions for the <see cref="bool"/> type.
/// </summary>
public static class BoolExtensions
{

    /// <summary>
    /// Converts the boolean value to <c>"Yes"</c> (when the value is <c>true</c>) or
    /// <c>"No"</c> (when the value is <c>false</c>).
    /// </summary>
    /// <param name="value">A boolean value.</param>
    /// <returns><c>"Yes"</c> or <c>"No"</c> depending on the value of <paramref name="value"/>.</returns>
    public static string AsYesNo(this bool value) => value ? "Yes" : "No";

    /// <summary>
    /// Converts the boolean value to <c>"True"</c> (when the value is <c>true</c>) or
    /// <c>"False"</c> (when the value is <c>false</c>).
    /// </summary>
    /// <param name="value">A boolean value.</param>
    /// <returns><c>"True"</c> or <c>"False"</c> depending on the value of <paramref name="value"/>.</returns>
    public static string AsTrueFalse(this bool value) => value ? "True" : "False";

    /// <summary>
    /// Converts the boolean value to <c>"On"</c> (when the value is <c>true</c>) or
    /// <c>"Off"</c> (when the value is <c>false</c>).
    /// </summary>
    /// <param name="value">A boolean value.</param>
    /// <returns><c>"On"</c> or <c>"Off"</c> depending on the value of <paramref name="value"/>.</returns>
    public static string AsOnOff(this bool value) => value ? "On" : "Off";

    /// <summary>
    /// Converts the boolean value to <c>"Enabled"</c> (when the value is <c>true</c>) or
    /// <c>"Disabled"</c> (when the value is <c>false</c>).
    /// </summary>
    /// <param name="value">A boolean value.</param>
    /// <returns><c>"Enabled"</c> or <c>"Disabled"</c> depending on the value of <paramref name="value"/>.</returns>
    public static string AsEnabledDisabled(this bool value) => value ? "Enabled" : "Disabled";

    /// <summary>
    /// Parses a boolean value from a string using appropriate commonly said or written words.
    /// <para>Acceptables delimiters are:</para>
    /// <list type="bullet">
    /// <item><description><c>"true"</c>, <c>"t"</c>, <c>"yes"</c>, <c>"y"</c>, <c>"1"</c>, <c>"on"</c> evaluate to <c>true</c></description></item>
    /// <item><description>all other strings, including <c>null</c>, evaluate to <c>false</c></description></item>
    /// </list>
    /// </summary>
    /// <param name="stringValue">A string to parse.</param>
    /// <returns>The value of the boolean.</returns>
    public static bool FromString(string stringValue) =>
        stringValue?.Trim().ToLowerInvariant() switch
        {
            "true" or "t" or "yes" or "y" or "1" or "on" => true,
            _ => false
        };
}
