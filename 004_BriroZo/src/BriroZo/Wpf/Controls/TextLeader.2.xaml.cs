/*
 * Extends a XAML-defined control with three dependency properties: a foreground brush, a stroke
 * thickness that defaults to 2 and a dash pattern that defaults to 2,2. It also has a helper that
 * offsets a text width by half a line width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

public partial class TextLeader
{
    /// <summary>
    /// Reuses TextBlock's Foreground identifier through AddOwner rather than registering a new
    /// property, so the value keeps that property's existing metadata.
    /// </summary>
    public static readonly DependencyProperty ForegroundProperty =
        TextBlock.ForegroundProperty.AddOwner(typeof(TextLeader));
    public Brush Foreground
    {
        get => (Brush)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    public static readonly DependencyProperty StrokeThicknessProperty =
        DependencyProperty.Register(nameof(StrokeThickness), typeof(double), typeof(TextLeader),
            new FrameworkPropertyMetadata((double)2));

    public double StrokeThickness
    {
        get => (double)GetValue(StrokeThicknessProperty);
        set => SetValue(StrokeThicknessProperty, value);
    }
    public static readonly DependencyProperty StrokeDashArrayProperty =
        DependencyProperty.Register(nameof(StrokeDashArray), typeof(DoubleCollection), typeof(TextLeader),
            new FrameworkPropertyMetadata(new DoubleCollection(new double[] { 2, 2 })));

    public DoubleCollection StrokeDashArray
    {
        get => (DoubleCollection)GetValue(StrokeDashArrayProperty);
        set => SetValue(StrokeDashArrayProperty, value);
    }

    public TextLeader()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Both entries must be boxed doubles, or the casts throw. Example: a text width of 100 and a
    /// line width of 2 give 100 - 2/2 = 99.
    /// </summary>
    private object ConvertBaseline(object[] values)
    {
        var textWidth = (double)values[0];
        var lineWidth = (double)values[1];
        return textWidth - (lineWidth / 2);
    }
}
