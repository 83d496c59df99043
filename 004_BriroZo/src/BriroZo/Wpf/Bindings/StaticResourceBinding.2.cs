using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Provides a value for the target property of a dependency object by evaluating a static resource search using a key.
/// <see cref="StaticResourceExtension"/> with property <see cref="Converter"/> <see cref="ConverterParameter"/> <see cref="ConverterCulture"/>
/// <see cref="StringFormat"/>.
/// </summary>
/// <remarks>
/// The main result of the static resource search frequently involves another markup extension evaluation.
/// For example, the value of the static resource could be the result of a <see cref="System.Windows.StaticResourceExtension"/> evaluation,
/// or possibly a <see cref="TemplateBindingExtension"/> evaluation.
/// </remarks>
public class StaticResourceBinding : StaticResourceExtension
{
    public StaticResourceBinding() { }
        
    public StaticResourceBinding(object resourceKey) : base(resourceKey) { }
    public IValueConverter? Converter { get; set; }
    public object? ConverterParameter { get; set; }
    public System.Globalization.CultureInfo? ConverterCulture { get; set; }
    public string? StringFormat { get; set; }

    public override object? ProvideValue(IServiceProvider serviceProvider)
    {
        // Resolved once at load like any static resource, so the converted value never updates
        // afterwards.
        var value = base.ProvideValue(serviceProvider);
        // Without a converter, StringFormat is applied with string.Format. For example, "{0:N2}"
        // on 3.5 gives "3.50" in an English culture.
        if (Converter == null) return StringFormat != null ? string.Format(StringFormat, value) : value;

        // The converter path needs a target service whose object is a FrameworkElement and whose
        // property is a DependencyProperty; the casts throw otherwise.
        var provideValueTarget = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget))!;
        var targetElement = (FrameworkElement)provideValueTarget.TargetObject;
        var targetProperty = (DependencyProperty)provideValueTarget.TargetProperty;
        // ConverterCulture may be null here; it is passed through as is.
        var convertedValue = Converter.Convert(value, targetProperty.PropertyType, ConverterParameter, ConverterCulture!);

        return StringFormat != null ? string.Format(StringFormat, convertedValue) : convertedValue;
    }
}
