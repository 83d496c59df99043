using System.Windows.Data;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// True when the bound value equals OptionValue; checking the button writes OptionValue back, and
/// unchecking writes nothing.
/// </summary>
public class RadioButtonValueConverter(object optionValue) : ConverterBase
{
    public object OptionValue { get; } = optionValue;

    protected override object Convert(object value) => Equals(value, OptionValue);
    protected override object ConvertBack(object value) => value is true ? OptionValue : Binding.DoNothing;
}
