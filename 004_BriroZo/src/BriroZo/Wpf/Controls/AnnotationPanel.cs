/*
 * Lays out annotation controls at explicit points instead of in flow: each child is measured at
 * its natural size and arranged so that the point at OriginOffset (fractions of its width and
 * height) lands on Origin. The same offset becomes the child's RenderTransformOrigin, so
 * RotationAngle turns the child about that very point without moving its layout slot. The panel
 * itself reports the space it is given and never grows with its children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Places each child with its OriginOffset point (a fraction of the child's size) on its Origin,
/// rotated by RotationAngle degrees about that point. Annotations and their adorners share these
/// attached properties.
/// </summary>
public class AnnotationPanel : Panel
{
    /// <summary>
    /// IsSelected only stores a flag; nothing in this panel reads it, and changing it neither
    /// arranges nor redraws here.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
        "IsSelected", typeof(bool), typeof(AnnotationPanel), new FrameworkPropertyMetadata(false));

    /// <summary>
    /// AffectsParentArrange re-runs the panel's ArrangeOverride whenever a child's Origin changes.
    /// </summary>
    public static readonly DependencyProperty OriginProperty = DependencyProperty.RegisterAttached(
        "Origin", typeof(Point), typeof(AnnotationPanel),
        new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsParentArrange));

    public static readonly DependencyProperty OriginOffsetProperty = DependencyProperty.RegisterAttached(
        "OriginOffset", typeof(Point), typeof(AnnotationPanel),
        new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsParentArrange, Transform_Changed));

    /// <summary>
    /// Rotation changes only the render transform, so it needs no re-arrange.
    /// </summary>
    public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.RegisterAttached(
        "RotationAngle", typeof(double), typeof(AnnotationPanel),
        new FrameworkPropertyMetadata(0.0, Transform_Changed));

    public static bool GetIsSelected(DependencyObject element) => (bool)element.GetValue(IsSelectedProperty);
    public static void SetIsSelected(DependencyObject element, bool value) => element.SetValue(IsSelectedProperty, value);

    public static Point GetOrigin(DependencyObject element) => (Point)element.GetValue(OriginProperty);
    public static void SetOrigin(DependencyObject element, Point value) => element.SetValue(OriginProperty, value);

    public static Point GetOriginOffset(DependencyObject element) => (Point)element.GetValue(OriginOffsetProperty);
    public static void SetOriginOffset(DependencyObject element, Point value) => element.SetValue(OriginOffsetProperty, value);

    public static double GetRotationAngle(DependencyObject element) => (double)element.GetValue(RotationAngleProperty);
    public static void SetRotationAngle(DependencyObject element, double value) => element.SetValue(RotationAngleProperty, value);

    /// <summary>
    /// Rotates the element about its origin point.
    /// </summary>
    private static void Transform_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The attached properties may be set on any DependencyObject; only UIElements can be
        // transformed.
        if (d is not UIElement element)
            return;
        element.RenderTransformOrigin = GetOriginOffset(element);
        element.RenderTransform = new RotateTransform(GetRotationAngle(element));
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        // Children are measured without limit so DesiredSize is their own size, which arrange then
        // uses as it is.
        foreach (UIElement child in InternalChildren)
            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        // The panel takes the size it is given; children may lie anywhere on it.
        return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                        double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        foreach (UIElement child in InternalChildren)
        {
            var origin = GetOrigin(child);
            var offset = GetOriginOffset(child);
            var size = child.DesiredSize;
            // Example: Origin (200,100), OriginOffset (0.5,0.5) and DesiredSize 80×40 give a
            // top-left of (160,80), centring the child on its origin.
            child.Arrange(new Rect(new Point(origin.X - offset.X * size.Width, origin.Y - offset.Y * size.Height), size));
        }
        return finalSize;
    }
}
