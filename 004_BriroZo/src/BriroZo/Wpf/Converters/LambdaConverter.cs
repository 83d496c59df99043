namespace BriroZo.Wpf.Converters;

/// <summary>
/// A converter whose Convert (and optionally ConvertBack) is given as a delegate.
/// </summary>
public class LambdaConverter(Func<object, object> convert, Func<object, object>? convertBack = null) : ConverterBase
{
    protected override object Convert(object value) => convert(value);
    protected override object ConvertBack(object value) => convertBack is null ? base.ConvertBack(value) : convertBack(value);
}
