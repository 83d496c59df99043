/*
 * A markup extension that copies its properties onto a plain Binding and wraps it in a
 * MultiBinding. That MultiBinding also binds the TextBlock itself and its ActualWidth and
 * ActualHeight, so the converter runs again after every text or size change. The converter returns
 * the bound text only while the TextBlock reports that it is layout-clipped, and null otherwise.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using BriroZo.Wpf.AttachedProperties;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Returns the binding value if the target <see cref="TextBlock"/> is clipped in the current layout.
/// </summary>
public class LayoutClippedBinding : MarkupExtension
{
    public LayoutClippedBinding()
    {

    }
    public LayoutClippedBinding(PropertyPath path) => Path = path;

    public object? Source { get; set; }
    public RelativeSource? RelativeSource { get; set; }
    public PropertyPath? Path { get; set; }
    public BindingMode Mode { get; set; }
    public IValueConverter? Converter { get; set; }
    public CultureInfo? ConverterCulture { get; set; }
    public object? ConverterParameter { get; set; }
    public string? StringFormat { get; set; }
    public object? FallbackValue { get; set; }

    #region METHODS
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        IProvideValueTarget? provideValueTarget = (IProvideValueTarget?)serviceProvider.GetService(typeof(IProvideValueTarget));

        //Validate type of target object
        if (provideValueTarget?.TargetObject is not TextBlock textBlock)
            throw new InvalidOperationException();

        var binding = new Binding
        {
            Mode = this.Mode,
            Path = this.Path,
            Converter = this.Converter,
            ConverterCulture = this.ConverterCulture,
            ConverterParameter = this.ConverterParameter,
            StringFormat = this.StringFormat,
            FallbackValue = this.FallbackValue
        };

        // Source and RelativeSource are assigned only when they are set, so otherwise the inner
        // binding resolves against the DataContext.
        if (this.Source != null)
            binding.Source = this.Source;
        if (this.RelativeSource != null)
            binding.RelativeSource = this.RelativeSource;

        //Create multi binding with current target text, actual width and actual height
        MultiBinding multiBinding = new MultiBinding
        {
            Bindings =
            {
                new SelfBinding(),
                binding,
                new SelfBinding(FrameworkElement.ActualWidthProperty),
                new SelfBinding(FrameworkElement.ActualHeightProperty),
            },
            Converter = new TextIfClippedConverter ()
        };

        // Passing the same service provider makes the MultiBinding attach to this TextBlock's
        // target property.
        return multiBinding.ProvideValue(serviceProvider);
    }
    #endregion

    #region VALUE CONVERTER
    class TextIfClippedConverter : IMultiValueConverter
    {
        public object? Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the TextBlock itself and values[1] the bound text; anything else yields null.
            var frameworkElement = values[0] as FrameworkElement;
            var text = values[1] as string;
                
            // The width and height values are ignored here; they exist only to trigger a new
            // evaluation.
            return frameworkElement != null && frameworkElement.GetIsLayoutClipped() ? text : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The binding works in one direction only.
            throw new NotSupportedException();
        }
    }
    #endregion

}
