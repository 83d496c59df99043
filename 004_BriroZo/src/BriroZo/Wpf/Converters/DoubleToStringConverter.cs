/*
 * Formats doubles as strings for display and parses edited text back into doubles.
 */
namespace BriroZo.Wpf.Converters;

public class DoubleToStringConverter : ConverterBase
{
    public bool NullIfNegative { get; set; } = false;
    public bool NullIfZero { get; set; } = false;
    public bool NullIfPositive { get; set; } = false;

    public string FormatString { get; set; } = "0.0#";

    /// <summary>
    /// Any input that is not a double gives null. The default format "0.0#" shows one or two
    /// decimals, so 3.456 becomes "3.46" and 2 becomes "2.0".
    /// </summary>
    protected override object Convert(object value) => value is double doubleValue ? doubleValue.ToString(this.FormatString) : null;

    /// <summary>
    /// The NullIf flags apply only when parsing. With NullIfZero set, "0" yields null, and text
    /// that does not parse always yields null.
    /// </summary>
    protected override object ConvertBack(object value) =>
        value is not string
            ? null
            : double.TryParse((string)value, out double doubleValue)
                ? (this.NullIfNegative && doubleValue < 0)
                  || (this.NullIfZero && doubleValue == 0)
                  || (this.NullIfPositive && doubleValue > 0)
                    ? null
                    : doubleValue
                : null;
}
