/*
 * Lets markup hand a whole InputBindingCollection to an element through an attached property. The
 * coercion callback copies those bindings onto the element's own InputBindings and returns null,
 * so the attached property itself never keeps the collection.
 */
using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedProperties;

public static class InputBindings {
	public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
		"Value", typeof(InputBindingCollection), typeof(InputBindings),
		new FrameworkPropertyMetadata(
			(InputBindingCollection) null!,
			FrameworkPropertyMetadataOptions.None,
			(PropertyChangedCallback) null!,
			Coerce_Value)
	);

	public static InputBindingCollection GetValue(UIElement element) {
		return null!;
	}

	public static void SetValue(UIElement element, InputBindingCollection value) {
		element.SetValue(ValueProperty, value);
	}

	private static object? Coerce_Value(DependencyObject target, object? value) {
		UIElement element = (UIElement) target;
		InputBindingCollection? bindings = (InputBindingCollection?) value;

		// A null value leaves the element's existing bindings alone. Otherwise they are cleared
		// first, so the new set replaces them rather than merging with them.
		if (bindings != null) {
			element.InputBindings.Clear();
			element.InputBindings.AddRange(bindings);
		}

		return null;
	}
}
