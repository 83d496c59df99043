// Stand-in for MaterialDesignThemes.Wpf.PackIcon (MaterialDesignThemes is not served here).
// Only the kinds TorraRa.Wpf names; each is drawn as a simple outline in the foreground colour.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf;

/// <summary>
/// PackIconKind here has only Check and Rejected, while the library's PackIconKind has a great many
/// kinds, so any other kind named in XAML will not resolve against this stub.
/// </summary>
public enum PackIconKind
{
    Check,
    Rejected
}

public class PackIcon : FrameworkElement
{
    // Paths on a 24 x 24 grid.
    private static readonly Dictionary<PackIconKind, Geometry> Geometries = new()
    {
        [PackIconKind.Check]    = Geometry.Parse("M4,12 L9,17 L20,6"),
        [PackIconKind.Rejected] = Geometry.Parse("M12,3 A9,9 0 1 1 11.99,3 Z M5.6,5.6 L18.4,18.4"),
    };

    public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
        nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
        new FrameworkPropertyMetadata(PackIconKind.Check, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty ForegroundProperty = TextElement.ForegroundProperty.AddOwner(
        typeof(PackIcon), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

    public PackIconKind Kind
    {
        get => (PackIconKind)GetValue(KindProperty);
        set => SetValue(KindProperty, value);
    }

    public Brush Foreground
    {
        get => (Brush)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    protected override Size MeasureOverride(Size availableSize) => new(16, 16);

    protected override void OnRender(DrawingContext drawingContext)
    {
        double scale = Math.Min(ActualWidth, ActualHeight) / 24;
        if (scale <= 0) return;

        drawingContext.PushTransform(new ScaleTransform(scale, scale));
        drawingContext.DrawGeometry(null, new Pen(Foreground, 2) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round }, Geometries[Kind]);
        drawingContext.Pop();
    }
}
