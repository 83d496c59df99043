/*
 * A TwoWay binding that maps a source path to one radio button's checked state via
 * RadioButtonValueConverter for that option.
 */
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class RadioButtonBinding : Binding {
	public RadioButtonBinding(string path, object optionValue) : base(path) {
		Mode = BindingMode.TwoWay;
		Converter = new RadioButtonValueConverter(optionValue);
	}
}
