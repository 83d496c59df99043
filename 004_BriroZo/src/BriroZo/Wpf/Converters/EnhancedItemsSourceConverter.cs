using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// Converts a <see cref="System.Collections.IEnumerable" /> to a <see cref="EnhancedItemsSource" /> or a <see cref="NoItemsPlaceholder" />
/// </summary>
public class EnhancedItemsSourceConverter : MarkupExtension, IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        EnhancedItemsSourceHelperExtensions.CreateEnhancedItemsSource((dynamic)value, (dynamic)this.NoItemsPlaceholder);

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

    /// <summary>
    /// Gets or sets the placeholder that shall be output if the input enumerator is empty. Defaults to <see langword="null"/> in which case the output of the converter will also be <see langword="null"/>.
    /// </summary>
    public object NoItemsPlaceholder { get; set; }

    /// <inheritdoc />
    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
