/*
 * Returns ValueWhenUnset for null input and ValueWhenSet for anything else.
 */
namespace BriroZo.Wpf.Converters;

public class IfSetConverter(object ValueWhenSet, object ValueWhenUnset) : ConverterBase
{
    protected override object Convert(object value) => value == null ? ValueWhenUnset : ValueWhenSet;
}
