/*
 * Resolves a static resource once at load time. It then optionally passes the value through a
 * converter and a format string. The result is fixed and does not update later.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Bindings;

public class StaticResourceBinding : StaticResourceExtension {
	public StaticResourceBinding() {
	}

	public StaticResourceBinding(object resourceKey) : base(resourceKey) {
	}

	public IValueConverter? Converter { get; set; }
	public object? ConverterParameter { get; set; }
	public CultureInfo ConverterCulture { get; set; } = null!;
	public string StringFormat { get; set; } = null!;

	public override object ProvideValue(IServiceProvider serviceProvider) {
		object value = base.ProvideValue(serviceProvider);
		if (Converter is null) {
			// Without a converter, only formatting applies. For example, "{0:N2}" turns 3.14159
			// into "3.14" under the current culture.
			return (StringFormat is null) ? value : String.Format(StringFormat, value);
		} else {
			IProvideValueTarget provideValueTarget = (IProvideValueTarget) serviceProvider.GetService(typeof(IProvideValueTarget));
			// Both casts throw InvalidCastException when the target object is not a
			// FrameworkElement or the target property is not a DependencyProperty.
			_ = (FrameworkElement) provideValueTarget.TargetObject;
			DependencyProperty property = (DependencyProperty) provideValueTarget.TargetProperty;

			// The target property's type is passed as the converter's target type.
			object convertedValue = Converter.Convert(value, property.PropertyType, ConverterParameter, ConverterCulture);
			return (StringFormat is null) ? convertedValue : String.Format(StringFormat, convertedValue);
		}
	}
}
