/*
 * A Border whose markup is loaded through InitializeComponent, with a Color dependency property
 * that defaults to AliceBlue when no value is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls
{
public partial class ColorSwatch : Border
{
    public ColorSwatch() => InitializeComponent();

    public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color),
        typeof(Color), typeof(ColorSwatch), new FrameworkPropertyMetadata(Colors.AliceBlue));
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

    /// <summary>
    /// Wraps the given Color in a new SolidColorBrush; the value must be a Color or the cast
    /// throws.
    /// </summary>
    private object ColorToBrushConverter(object value)
    {
        Color color = (Color)value;
        SolidColorBrush brush = new SolidColorBrush(color);
        return brush;
    }
}
}
