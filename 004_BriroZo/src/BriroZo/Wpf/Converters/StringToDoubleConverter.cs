/*
 * Parses text into a double for bindings, returning null for non-string or unparsable input. The
 * three flags can also turn negative, zero or positive results into null. Converting back formats
 * the double with FormatString.
 */
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

public class StringToDoubleConverter : ConverterBase
{
    public bool NullIfNegative { get; set; }
    public bool NullIfZero { get; set; }
    public bool NullIfPositive { get; set; }

    protected override object? Convert(object? value)
    {
        if (value is not string stringValue) return null;

        // The parse uses the current culture's number format; the flags below can be combined.
        if (!double.TryParse(stringValue, out double doubleValue)) return null;

        if (NullIfNegative && doubleValue < 0) return null;
        if (NullIfZero && doubleValue == 0) return null;
        if (NullIfPositive && doubleValue > 0) return null;

        return doubleValue;
    }

    protected override object? ConvertBack(object? value)
    {
        if (value is not double doubleValue) return null;
        return doubleValue.ToString(FormatString);
    }

    /// <summary>
    /// Default: 0.0# can produce 0.1 or 10.12
    /// </summary>
    public string FormatString { get; set; } = "0.0#";
}
