/*
 * Gives WPF converters a shared base: the interface methods drop the target type, parameter and
 * culture and forward to one-argument overrides, which throw NotImplementedException unless a
 * subclass overrides them. ProvideValue is sealed so that XAML always receives the converter
 * instance itself.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

public abstract class ConverterBase : MarkupExtension, IValueConverter
{
    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) => this.Convert(value);
    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => this.ConvertBack(value);

    protected virtual object Convert(object value) => throw new NotImplementedException();
    protected virtual object ConvertBack(object value) => throw new NotImplementedException();

    public sealed override object ProvideValue(IServiceProvider serviceProvider) => this;

}
