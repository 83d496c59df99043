/*
 * Wraps one typed value in a dependency property, so plain code can serve as a binding source or
 * target with change notification.
 */
using System.Windows;

namespace BriroZo.Wpf.Bindings;

public class BindingSource<T> : DependencyObject {
	public static readonly DependencyProperty ValueProperty =
		DependencyProperty.Register(nameof(Value), typeof(T), typeof(BindingSource<T>), new FrameworkPropertyMetadata(default(T)));

	public BindingSource() {
	}

	public BindingSource(T value) {
		Value = value;
	}

	public T Value {
		get => (T) GetValue(ValueProperty);
		set => SetValue(ValueProperty, value);
	}
}
