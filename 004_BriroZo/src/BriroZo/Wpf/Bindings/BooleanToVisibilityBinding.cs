/*
 * A binding that runs its value through its own BooleanToVisibilityConverter, with Invert and
 * UseHidden forwarded to that converter.
 */
using System.Windows;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class BooleanToVisibilityBinding : Binding {
	public BooleanToVisibilityBinding() {
		base.Converter = new BooleanToVisibilityConverter();
	}

	public BooleanToVisibilityBinding(string path) : this() {
		Path = new(path);
	}

	/// <summary>
	/// The cast assumes base.Converter was never replaced. If it was replaced with another type,
	/// Invert and UseHidden throw InvalidCastException.
	/// </summary>
	private new BooleanToVisibilityConverter Converter => (BooleanToVisibilityConverter) base.Converter;
	public bool Invert { get => Converter.Invert; set => Converter.Invert = value; }
	public bool UseHidden { get => Converter.UseHidden; set => Converter.UseHidden = value; }
}
