/*
 * Turns a Category into one collection that lists its subcategories followed by its narratives,
 * for one-way binding. ProvideValue returns the converter itself, so XAML can create it inline as
 * a markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using BriroZo.Wpf;
using TorraRa.Model;

namespace TorraRa.Wpf.Converters;

public class CategoryChildrenConverter : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object? parameter, CultureInfo? culture)
    {
        // The value must be a non-null Category.
        var category = (Category)value;
        return new CompositeCollection().AddCollections(category.Subcategories, category.Narratives);
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo? culture)
    {
        throw new NotSupportedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
