/*
 * Static helpers that check numeric text typed into the calculators, returning a message for the
 * user on failure and null on success.
 */
namespace TorraRa.Plugins.SyriRia.Calculators;

public static class InputUtil
{
    public static string? ValidateString(string propertyName, string? propertyValue)
    {
        if(string.IsNullOrWhiteSpace(propertyValue))
            return $"{propertyName} cannot be blank";
        return null;
    }

    public static bool IsDouble(string? valueString)
    {
        if (valueString == null)
            return false;
        return double.TryParse(valueString, out _);
    }

    public static bool IsInteger(string? valueString)
    {
        if (valueString == null)
            return false;
        // Whole numbers are judged on the parsed double, so "3.0" counts and "3.5" does not.
        if (!double.TryParse(valueString, out var doubleValue))
            return false;
        return doubleValue % 1.0 == 0;
    }

    /// <summary>
    /// Blank input gives "" when allowBlanks is set, which callers using ?? "" also read as no
    /// error. Zero and negatives are rejected, so "0" returns "must be positive".
    /// </summary>
    public static string? ValidateDouble(string fieldName, string? valueString, bool allowBlanks = false)
    {
        var trimmedValue = valueString.TrimToNull();
        if (trimmedValue == null)
        {
            return allowBlanks
                ? ""
                : $"{fieldName} cannot be blank";
        }

        if (!double.TryParse(trimmedValue, out var doubleValue))
            return $"{fieldName} is invalid";

        if (doubleValue <= 0)
            return $"{fieldName} must be positive";

        return null;
    }

    public static string? ValidateInteger(string fieldName, string? valueString, bool allowBlanks = false)
    {
        var trimmedValue = valueString.TrimToNull();
        if (trimmedValue == null)
        {
            return allowBlanks
                ? ""
                : $"{fieldName} cannot be blank";
        }

        // Text that is not a number and text with a fraction share one message. That check runs
        // first, so "-2.5" is reported as not a whole number rather than not positive.
        if (!double.TryParse(trimmedValue, out var doubleValue) || doubleValue % 1.0 != 0)
            return $"{fieldName} must be a whole number";
        if (doubleValue <= 0)
            return $"{fieldName} must be positive";
        return null;
    }
}
