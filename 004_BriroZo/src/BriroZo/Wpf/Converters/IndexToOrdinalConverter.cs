/*
 * Shifts zero-based indexes to one-based ordinals and back, so 0 shows as 1.
 */
namespace BriroZo.Wpf.Converters;

public class IndexToOrdinalConverter : ConverterBase
{
    protected override object Convert(object value)
    {
        // ToInt64 accepts any numeric or numeric-string input.
        var i = System.Convert.ToInt64(value);
        return i+1;
    }

    protected override object ConvertBack(object value)
    {
        var i = System.Convert.ToInt64(value);
        return i-1;
    }
}
