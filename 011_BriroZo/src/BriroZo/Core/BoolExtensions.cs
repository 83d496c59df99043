namespace BriroZo.Core;

public static class BoolExtensions
{
    public static String AsYesNo(this bool value)
    {
        return value ? "Yes" : "No";
    }

    public static String AsTrueFalse(this bool value)
    {
        return value ? "True" : "False";
    }

    public static String AsOnOff(this bool value)
    {
        return value ? "On" : "Off";
    }

    public static String AsEnabledDisabled(this bool value)
    {
        return value ? "Enabled" : "Disabled";
    }

    /// <summary>
    /// Attempts to create a value from a string.
    /// </summary>
    /// <param name="stringValue"></param>
    /// <returns>True if the <paramref name="stringValue"/> indicates "truth" as defined by the implementation</returns>
    public static bool FromString(string? stringValue)
    {
        // Null gives false. Trimming and lowercasing mean " YES " counts as true.
        string? val = stringValue?.Trim().ToLowerInvariant();
        // Any unlisted text, including "false" or garbage, gives false; this never throws.
        return val == "true"
            || val == "t"
            || val == "yes"
            || val == "y"
            || val == "1"
            || val == "on";
    }
}
