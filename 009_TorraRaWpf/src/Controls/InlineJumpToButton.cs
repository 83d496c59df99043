/*
 * Shows a forward-arrow glyph inline, sized and tinted from the control's own FontSize and
 * Foreground, and raises Activated when the left button is released on it. Both press and release
 * are marked handled, so ordinary handlers on this element and its ancestors don't run for that
 * click. Hovering sets Foreground to the accent brush resource, which recolors the arrow, and
 * leaving clears the value again.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

using BriroZo.Wpf.MarkupExtensions;
using static BriroZo.Wpf.VectorMasks.Arrow.Navigation;

using Path = System.Windows.Shapes.Path;

namespace TorraRa.Wpf.Controls;

public sealed class InlineJumpToButton : InlineControl
{
    private readonly Path _arrow;

    public event EventHandler? Activated;

    public InlineJumpToButton()
    {
        Margin      = new Thickness(6, 0, 0, 0);
        ToolTip     = "Jump to narrative in the editor";
        Focusable   = false;

        _arrow      =  new Path { Data = GeometryMarkup<Forward>.Geometry, Stretch = Stretch.Uniform };

        // Fill follows Foreground, so the hover change made in UpdateVisual also recolors the
        // arrow.
        _arrow.SetBinding(Shape.FillProperty, new Binding("Foreground") { Source = this });
        // The glyph is 0.8 of the font size; for example, FontSize 15 gives a 12 by 12 arrow.
        _arrow.SetBinding(WidthProperty,      new Binding("FontSize") { Source = this, Converter = GlyphSize });
        _arrow.SetBinding(HeightProperty,     new Binding("FontSize") { Source = this, Converter = GlyphSize });

        Inlines.Add(new InlineUIContainer(_arrow) { BaselineAlignment = BaselineAlignment.Center });

        MouseEnter              += (_, _) => UpdateVisual();
        MouseLeave              += (_, _) => UpdateVisual();

        PreviewMouseLeftButtonDown += (_, e) => e.Handled = true;

        PreviewMouseLeftButtonUp += (_, e) =>
        {
            e.Handled = true;

            Activate();
        };

        // Sets the starting color before any mouse event arrives.
        UpdateVisual();
    }

    public override void Activate()
    {
        Activated?.Invoke(this, EventArgs.Empty);
    }

    private void UpdateVisual()
    {
        if (IsMouseOver)
        {
            // A resource reference rather than a fixed brush, so the color follows the resource if
            // it is replaced while the pointer is over the control.
            SetResourceReference(ForegroundProperty, BriroZo.Wpf.Resources.Brushes.AccentColorBrushKey);
        }
        else
        {
            // Clearing the local value lets an inherited or styled foreground apply again.
            ClearValue(ForegroundProperty);
        }
    }

    private static readonly IValueConverter GlyphSize = new ScaleConverter(0.8);

    private sealed class ScaleConverter(double factor) : IValueConverter
    {
        /// <summary>
        /// The value is cast straight to double, which FontSize always is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (double)value * factor;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
