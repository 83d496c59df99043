/*
 * A two-way binding that maps the bound path to and from one option value through
 * RadioButtonValueConverter.
 */
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class RadioButtonBinding : Binding
{
    public RadioButtonBinding(string path, object optionValue) : base (path)
    {
        Mode = BindingMode.TwoWay;
        Converter = new RadioButtonValueConverter(optionValue);
    }
}
