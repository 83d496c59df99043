namespace BriroZo.Wpf.Converters;

/// <summary>
/// Multiplies a numeric value by Scale; ConvertBack divides by it.
/// </summary>
public class ScalingConverter(double scale) : ConverterBase
{
    public double Scale { get; } = scale;

    protected override object Convert(object value) => value is null ? null : System.Convert.ToDouble(value) * Scale;
    protected override object ConvertBack(object value) => value is null ? null : System.Convert.ToDouble(value) / Scale;
}
