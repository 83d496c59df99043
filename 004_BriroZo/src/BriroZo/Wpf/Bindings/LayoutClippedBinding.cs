/*
 * A markup extension for TextBlock targets that yields the bound text only while the TextBlock is
 * layout-clipped, and null otherwise. It copies its own properties onto an inner Binding. That
 * binding goes into a MultiBinding together with the TextBlock itself and its ActualWidth and
 * ActualHeight. The size bindings make the MultiBinding re-run its converter whenever the element
 * is resized, so the clipped check is redone.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Resources;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class LayoutClippedBinding : MarkupExtension {
	public LayoutClippedBinding() {
	}

	public LayoutClippedBinding(PropertyPath path) : this() {
		Path = path;
	}

	public object? Source { get; set; }
	public RelativeSource RelativeSource { get; set; } = null!;
	public PropertyPath Path { get; set; } = null!;
	public BindingMode Mode { get; set; }
	public IValueConverter? Converter { get; set; }
	public CultureInfo? ConverterCulture { get; set; }
	public object? ConverterParameter { get; set; }
	public string? StringFormat { get; set; }
	public object? FallbackValue { get; set; }

	public override object ProvideValue(IServiceProvider serviceProvider) {
		// Any target object other than a TextBlock throws here, before any binding is built.
		if (((IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget))).TargetObject is not TextBlock) {
			throw new InvalidOperationException();
		}

		Binding textBinding = new() {
			Mode = Mode,
			Path = Path,
			Converter = Converter,
			ConverterCulture = ConverterCulture,
			ConverterParameter = ConverterParameter,
			StringFormat = StringFormat,
			FallbackValue = FallbackValue
		};

		// Source and RelativeSource are copied only when set. Setting both makes the Binding
		// throw, because WPF allows one source kind per binding.
		if (Source != null) {
			textBinding.Source = Source;
		}

		if (RelativeSource != null) {
			textBinding.RelativeSource = RelativeSource;
		}

		MultiBinding multiBinding = new() {
			Bindings = {
				new SelfBinding(),
				textBinding,
				new SelfBinding(FrameworkElement.ActualWidthProperty),
				new SelfBinding(FrameworkElement.ActualHeightProperty)
			},
			Converter = new TextIfClippedConverter()
		};

		// Delegating to the MultiBinding returns the expression WPF attaches to the target
		// property.
		return multiBinding.ProvideValue(serviceProvider);
	}

	private class TextIfClippedConverter : IMultiValueConverter {
		public object? Convert(object[] values, Type targetType, object? parameter, CultureInfo? culture) {
			// values[0] comes from the path-less SelfBinding, so it is the TextBlock itself.
			FrameworkElement? element = values[0] as FrameworkElement;
			// A non-string text value yields null.
			string? text = values[1] as string;
			// A missing element or unclipped layout yields null.
			return element != null && element.GetIsLayoutClipped() ? text : null;
		}

		public object[]? ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo? culture) {
			throw new NotImplementedException();
		}
	}
}
