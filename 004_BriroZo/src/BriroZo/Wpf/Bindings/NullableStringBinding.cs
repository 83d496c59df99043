/*
 * A TwoWay-capable binding that passes text through this binding's own NullableStringConverter. It
 * writes back to the source on every change instead of on lost focus. Trim, NullIfEmpty and
 * RemoveEmptyLines configure that converter.
 */
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class NullableStringBinding : Binding {
	private NullableStringConverter _converter = new();

	public NullableStringBinding(string path) {
		Path = new(path);
		Converter = _converter;
		UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
	}

	public bool Trim { get => _converter.Trim; set => _converter.Trim = value; }
	public bool NullIfEmpty { get => _converter.NullIfEmpty; set => _converter.NullIfEmpty = value; }
	public bool RemoveEmptyLines { get => _converter.RemoveEmptyLines; set => _converter.RemoveEmptyLines = value; }
	/// <summary>
	/// ShowErrors turns on INotifyDataErrorInfo validation for the binding.
	/// </summary>
	public bool ShowErrors { get => ValidatesOnNotifyDataErrors; set => ValidatesOnNotifyDataErrors = value; }
}
