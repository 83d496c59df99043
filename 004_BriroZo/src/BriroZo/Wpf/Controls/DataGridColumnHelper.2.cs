/*
 * Supplies the header-alignment attached properties that the custom DataGrid columns adopt through
 * AddOwner, a header style bound to them, and a fallback header taken from a column's binding
 * path. Each column's constructor assigns the style from GetDefaultHeaderStyle, and the text and
 * content-presenter columns call InitHeader from their Binding setters.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Controls;

public static class DataGridColumnHelper
{
    public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
        DependencyProperty.RegisterAttached("HorizontalHeaderAlignment", typeof(HorizontalAlignment), typeof(DataGridColumnHelper), new PropertyMetadata(HorizontalAlignment.Left));

    public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
        DependencyProperty.RegisterAttached("VerticalHeaderAlignment", typeof(VerticalAlignment), typeof(DataGridColumnHelper), new PropertyMetadata(VerticalAlignment.Center));

    /// <summary>
    /// Each call builds a new Style whose setters bind the header's content alignment to the given
    /// column's header-alignment values, so changing those on the column re-aligns its header. The
    /// style names no TargetType; its setters name Control properties directly.
    /// </summary>
    public static Style GetDefaultHeaderStyle(this DataGridColumn source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        var horizontalBinding = new Binding()
        {
            Source = source,
            Path = new PropertyPath(HorizontalHeaderAlignmentProperty),
        };

        var verticalBinding = new Binding()
        {
            Source = source,
            Path = new PropertyPath(VerticalHeaderAlignmentProperty),
        };

        var style = new Style();
        style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, horizontalBinding));
        style.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, verticalBinding));
        return style;
    }
    public static void InitHeader(this DataGridBoundColumn source)
    {
        var binding = source.Binding as Binding;
        // Fills the header only when none is set and the binding is a plain Binding with a path,
        // using the last dotted segment, so 'Order.Customer.Name' gives 'Name'. A Header assigned
        // afterwards still replaces it.
        if (source.Header == null && binding?.Path != null)
            source.Header = binding.Path.Path.Split('.').Last();
    }
    public static HorizontalAlignment GetHorizontalHeaderAlignment(DependencyObject obj)
    {
        return (HorizontalAlignment)obj.GetValue(HorizontalHeaderAlignmentProperty);
    }
    public static void SetHorizontalHeaderAlignment(DependencyObject obj, HorizontalAlignment value)
    {
        obj.SetValue(HorizontalHeaderAlignmentProperty, value);
    }
    public static VerticalAlignment GetVerticalHeaderAlignment(DependencyObject obj)
    {
        return (VerticalAlignment)obj.GetValue(VerticalHeaderAlignmentProperty);
    }
    public static void SetVerticalHeaderAlignment(DependencyObject obj, VerticalAlignment value)
    {
        obj.SetValue(VerticalHeaderAlignmentProperty, value);
    }
}
