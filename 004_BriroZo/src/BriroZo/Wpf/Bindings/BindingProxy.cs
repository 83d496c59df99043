/*
 * Holds one bindable Value in a Freezable, so it can sit in resources and be reached by elements
 * outside the visual tree.
 */
using System.Windows;

namespace BriroZo.Wpf.Bindings;

public class BindingProxy : Freezable {
	public static readonly DependencyProperty ValueProperty =
		DependencyProperty.Register(nameof(Value), typeof(object), typeof(BindingProxy), new FrameworkPropertyMetadata(null));

	public BindingProxy() {
	}

	public BindingProxy(object value) {
		Value = value;
	}

	/// <summary>
	/// Freezable cloning calls this to get a blank instance, then copies the property values into
	/// it.
	/// </summary>
	protected override Freezable CreateInstanceCore() {
		return new BindingProxy();
	}

	public object Value {
		get => GetValue(ValueProperty);
		set => SetValue(ValueProperty, value);
	}
}
