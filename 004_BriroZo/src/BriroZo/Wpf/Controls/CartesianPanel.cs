using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls
{
/// <summary>
/// Places each child at a relative Location, mapped to pixels as (relative + OriginOffset) * scale.
/// For example, Location (2,3) with OriginOffset (10,10) and ScaleX = ScaleY = 2 lands at (24,26).
/// </summary>
public class CartesianPanel : Panel
{
    public static readonly DependencyProperty OriginOffsetProperty = DependencyProperty.Register(nameof(OriginOffset),
        typeof(Point), typeof(CartesianPanel),
        new FrameworkPropertyMetadata(default(Point),
            FrameworkPropertyMetadataOptions.AffectsArrange));
    public static readonly DependencyProperty ScaleXProperty = DependencyProperty.Register(nameof(ScaleX),
        typeof(double), typeof(CartesianPanel),
        new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsArrange));
    public static readonly DependencyProperty ScaleYProperty = DependencyProperty.Register(nameof(ScaleY),
        typeof(double), typeof(CartesianPanel),
        new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsArrange));
    public static readonly DependencyProperty ShowAxesProperty = DependencyProperty.Register(nameof(ShowAxes),
        typeof(bool), typeof(CartesianPanel),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty GridSizeProperty = DependencyProperty.Register(nameof(GridSize),
        typeof(Size), typeof(CartesianPanel),
        new FrameworkPropertyMetadata(default(Size),
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsArrange));
    public static readonly DependencyProperty MajorLineEveryProperty = DependencyProperty.Register(nameof(MajorLineEvery),
        typeof(int), typeof(CartesianPanel), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty SnapsToGridProperty = DependencyProperty.Register(nameof(SnapsToGrid),
        typeof(bool), typeof(CartesianPanel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange));

    /// <summary>
    /// A Transparent background, unlike a null one, is hit-testable, so mouse input over empty
    /// parts of the panel reaches it.
    /// </summary>
    static CartesianPanel() =>
        BackgroundProperty.OverrideMetadata(typeof(CartesianPanel), new FrameworkPropertyMetadata(Brushes.Transparent));

    public Point OriginOffset { get => (Point) GetValue(OriginOffsetProperty); set => SetValue(OriginOffsetProperty, value); }
    public double ScaleX { get => (double) GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
    public double ScaleY { get => (double) GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
    public bool ShowAxes { get => (bool) GetValue(ShowAxesProperty); set => SetValue(ShowAxesProperty, value); }
    public Size GridSize { get => (Size) GetValue(GridSizeProperty); set => SetValue(GridSizeProperty, value); }
    public int MajorLineEvery { get => (int) GetValue(MajorLineEveryProperty); set => SetValue(MajorLineEveryProperty, value); }
    public bool SnapsToGrid { get => (bool) GetValue(SnapsToGridProperty); set => SetValue(SnapsToGridProperty, value); }

    #region Location Property and Methods
    /// <summary>
    /// The relative location of the element.
    /// </summary>
    public static readonly DependencyProperty LocationProperty =
        DependencyProperty.RegisterAttached("Location", typeof(Point), typeof(CartesianPanel),
            new FrameworkPropertyMetadata(default(Point), FrameworkPropertyMetadataOptions.AffectsParentArrange));
    public static Point GetLocation(DependencyObject obj) => (Point) obj.GetValue(LocationProperty);
    public static void SetLocation(DependencyObject obj, Point value) => obj.SetValue(LocationProperty, value);
    #endregion

    #region ActualLocation Property and Methods
    /// <summary>
    /// The read-only intended (possibly snapped) location of the element.
    /// May differ from the Location property if the panel uses grid snapping (SnapsToGrid=true).
    /// </summary>
    protected static readonly DependencyPropertyKey ActualLocationPropertyKey =
        DependencyProperty.RegisterAttachedReadOnly("ActualLocation", typeof(Point), typeof(CartesianPanel),
            new PropertyMetadata(default(Point)));
    public static readonly DependencyProperty ActualLocationProperty = ActualLocationPropertyKey.DependencyProperty;
    public static Point GetActualLocation(UIElement obj) => (Point) obj.GetValue(ActualLocationProperty);
    protected static void SetActualLocation(UIElement obj, Point value) => obj.SetValue(ActualLocationPropertyKey, value);
    #endregion

    #region Alignment Property and Methods
    /// <summary>
    /// The alignment of the element relative to its on-screen position.
    /// </summary>
    public static readonly DependencyProperty AlignmentProperty =
        DependencyProperty.RegisterAttached("Alignment", typeof(Alignment), typeof(CartesianPanel),
            new FrameworkPropertyMetadata(Alignment.Center,
                FrameworkPropertyMetadataOptions.AffectsParentArrange, null, Coerce_Alignment));

    public static Alignment GetAlignment(DependencyObject obj) => (Alignment) obj.GetValue(AlignmentProperty);
    public static void SetAlignment(DependencyObject obj, Alignment value) => obj.SetValue(AlignmentProperty, value);

    [DebuggerHidden]
    private static object Coerce_Alignment(DependencyObject target, object baseValue)
    {
        AlignmentProperty.ValidateTarget(target, typeof(UIElement));
        return baseValue;
    }
    #endregion

    #region "Convert" Methods
    /// <summary>
    /// Converts an absolute coordinate (pixels from the top-left of the panel) to
    /// a relative coordinate using the GridSize and OriginOffset properties.
    /// </summary>
    public Point ConvertAbsoluteToRelative(Point absolutePosition) => ConvertAbsoluteToRelative(absolutePosition, SnapsToGrid);
    /// <summary>
    /// Converts an absolute coordinate (pixels from the top-left of the panel) to
    /// a relative coordinate using the GridSize and OriginOffset properties.
    /// </summary>
    public Point ConvertAbsoluteToRelative(Point absolutePosition, bool snapToGrid)
    {
        // Scale is removed before the origin is subtracted, because OriginOffset is in unscaled
        // units. (24,26) at scale 2 gives (12,13), minus (10,10), so (2,3). A zero scale gives
        // infinite or NaN coordinates.
        var unscaledPosition = new Point(absolutePosition.X / ScaleX, absolutePosition.Y / ScaleY);

        // Move point to origin.
        Point relativePosition = (Point) Point.Subtract(unscaledPosition, OriginOffset);

        // Set the X and Y properties rounded to the nearest X and Y unit.
        if (snapToGrid) {
            // Snapping happens after the origin is removed, so the grid is anchored at the origin
            // rather than at the panel's top-left corner.
            relativePosition.X = relativePosition.X.Quantize(GridSize.Width);
            relativePosition.Y = relativePosition.Y.Quantize(GridSize.Height);
        }

        return relativePosition;
    }

    /// <summary>
    /// Converts an absolute coordinate (pixels from the top-left of some object) to
    /// a relative coordinate using the GridSize and OriginOffset properties.
    /// This ensures that the specified coordinate is positioned correctly, even if another interposed control
    /// is scaled or otherwise transformed.
    /// </summary>
    public Point ConvertAbsoluteOnOtherToRelative(Point otherAbsolutePosition, UIElement relativeTo) => ConvertAbsoluteOnOtherToRelative(otherAbsolutePosition, relativeTo, SnapsToGrid);

    /// <summary>
    /// Converts an absolute coordinate (pixels from the top-left of some object) to
    /// a relative coordinate using the GridSize and OriginOffset properties.
    /// This ensures that the specified coordinate is positioned correctly, even if another interposed control
    /// is scaled or otherwise transformed.
    /// </summary>
    public Point ConvertAbsoluteOnOtherToRelative(Point otherAbsolutePosition, UIElement relativeTo, bool snapToGrid)
    {
        // TranslatePoint includes any transforms between the two elements. Both must share a
        // visual tree, or it throws.
        Point absolutePosition = relativeTo.TranslatePoint(otherAbsolutePosition, this);
        return ConvertAbsoluteToRelative(absolutePosition, snapToGrid);
    }

    /// <summary>
    /// Converts a relative coordinate to absolute (scaled) coordinates (pixels from the top-left of the panel).
    /// </summary>
    public Point ConvertRelativeToAbsolute(Point relativePosition) => ConvertRelativeToAbsolute(relativePosition, SnapsToGrid);

    /// <summary>
    /// Converts a relative coordinate to absolute (scaled) coordinates (pixels from the top-left of the panel).
    /// </summary>
    public Point ConvertRelativeToAbsolute(Point relativePosition, bool snapToGrid)
    {
        // Snapping is done in relative units, before the offset and scale, so this stays the
        // inverse of ConvertAbsoluteToRelative.
        if (snapToGrid) {
            relativePosition.X = relativePosition.X.Quantize(GridSize.Width);
            relativePosition.Y = relativePosition.Y.Quantize(GridSize.Height);
        }

        Point unscaledPosition = Point.Add(relativePosition, (Vector) OriginOffset);
        // Scale by the current ScaleX and ScaleY:
        var scaledPosition = new Point(unscaledPosition.X * ScaleX, unscaledPosition.Y * ScaleY);
        return scaledPosition;
    }

    /// <summary>
    /// Converts a relative coordinate to absolute (scaled) coordinates (pixels from the top-left of some object).
    /// </summary>
    public Point ConvertRelativeToAbsoluteOnOther(Point relativePosition, UIElement relativeTo) => ConvertRelativeToAbsoluteOnOther(relativePosition, SnapsToGrid, relativeTo);

    /// <summary>
    /// Converts a relative coordinate to absolute (scaled) coordinates (pixels from the top-left of some object).
    /// </summary>
    public Point ConvertRelativeToAbsoluteOnOther(Point relativePosition, bool snapToGrid, UIElement relativeTo)
    {
        Point absolutePosition = ConvertRelativeToAbsolute(relativePosition, snapToGrid);
        // Converts from this panel's pixel space into relativeTo's coordinate space.
        return TranslatePoint(absolutePosition, relativeTo);
    }

    #endregion

    protected override Size MeasureOverride(Size availableSize)
    {
        // Let the panel children know that they have infinite space, because
        // they will be positioned on this panel using its coordinate system.
        foreach (UIElement child in Children) { child.Measure(Constants.InfiniteSize); }
        return Size.Empty;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Arrange the size of the panel children.
        foreach (UIElement child in Children)
        {
            var intendedPosition = GetLocation(child);
            // Snapping is done here, not in ConvertRelativeToAbsolute, so that the snapped value
            // can be published through ActualLocation.
            if (SnapsToGrid) {
                intendedPosition.X = intendedPosition.X.Quantize(GridSize.Width);
                intendedPosition.Y = intendedPosition.Y.Quantize(GridSize.Height);
            }
            // Records where the child was actually placed. This equals Location unless snapping
            // moved it.
            SetActualLocation(child, intendedPosition);
            // The position is already snapped, so snapping is turned off for the conversion.
            Point absolutePosition = ConvertRelativeToAbsolute(intendedPosition, snapToGrid: false);
            Alignment alignment = GetAlignment(child);
            child.Arrange(absolutePosition, alignment, true);
        }
        // The panel takes the whole size it was given, whatever the children's positions are.
        return base.ArrangeOverride(finalSize);
    }

    /// <summary>
    /// Draws the grid and origin axes as background.
    /// </summary>
    protected override void OnRender(DrawingContext dc)
    {
        // Panel's own rendering paints Background, so the grid is drawn over it.
        base.OnRender(dc);

        var axesPen = new Pen(Brushes.Red, 0.5);
        var verticalAxesPen = new Pen(Brushes.Green, 0.5);
        var gridPen = new Pen(Brushes.Gray, 0.5);
        // Minor lines use this 0.25 pen and major lines use the 0.5 gridPen, so major lines come
        // out heavier.
        var minorGridPen = new Pen(Brushes.Gray, 0.25);
        // Abs keeps the step positive when a scale is negative. A negative step would never reach
        // the loop bounds. GridSize.Width 10 with ScaleX -2 gives 20.
        double gridWidth = Math.Abs(GridSize.Width * ScaleX);
        double gridHeight = Math.Abs(GridSize.Height * ScaleY);
        // A MajorLineEvery of 0 or 1 gives 0 here, which turns major lines off. A 20px grid with a
        // value of 5 gives major lines every 100px.
        double majorGridWidth = MajorLineEvery > 1 ? gridWidth * MajorLineEvery : 0;
        double majorGridHeight = MajorLineEvery > 1 ? gridHeight * MajorLineEvery : 0;
        // This is the pixel position of relative (0,0), the same as ConvertRelativeToAbsolute
        // gives without snapping.
        var origin = new Point(OriginOffset.X * ScaleX, OriginOffset.Y * ScaleY);

        // Draw minor vertical grid lines.
        if (gridWidth > 1) {
            // Lines go outward from the origin in both directions, so one always passes through
            // it. The second loop starts one step back to avoid drawing the origin line twice.
            for (double x = origin.X; x <= ActualWidth; x += gridWidth) {
                dc.DrawLine(minorGridPen, new Point(x, 0), new Point(x, ActualHeight));
            }

            for (double x = origin.X - gridWidth; x >= 0; x -= gridWidth) {
                dc.DrawLine(minorGridPen, new Point(x, 0), new Point(x, ActualHeight));
            }
        }

        // Draw minor horizontal grid lines.
        if (gridHeight > 1) {
            for (double y = origin.Y; y <= ActualHeight; y += gridHeight) {
                dc.DrawLine(minorGridPen, new Point(0, y), new Point(ActualWidth, y));
            }

            for (double y = origin.Y - gridHeight; y >= 0; y -= gridHeight) {
                dc.DrawLine(minorGridPen, new Point(0, y), new Point(ActualWidth, y));
            }
        }

        // Draw major vertical grid lines.
        if (majorGridWidth > 1) {
            for (double x = origin.X; x <= ActualWidth; x += majorGridWidth) {
                dc.DrawLine(gridPen, new Point(x, 0), new Point(x, ActualHeight));
            }

            for (double x = origin.X - majorGridWidth; x >= 0; x -= majorGridWidth) {
                dc.DrawLine(gridPen, new Point(x, 0), new Point(x, ActualHeight));
            }
        }

        // Draw major horizontal grid lines.
        if (majorGridHeight > 1) {
            for (double y = origin.Y; y <= ActualHeight; y += majorGridHeight) {
                dc.DrawLine(gridPen, new Point(0, y), new Point(ActualWidth, y));
            }

            for (double y = origin.Y - majorGridHeight; y >= 0; y -= majorGridHeight) {
                dc.DrawLine(gridPen, new Point(0, y), new Point(ActualWidth, y));
            }
        }

        // Draw origin lines.
        if (ShowAxes) {
            // The horizontal axis uses the red pen and the vertical axis uses the green one.
            dc.DrawLine(axesPen, new Point(0, origin.Y), new Point(ActualWidth, origin.Y));
            dc.DrawLine(verticalAxesPen, new Point(origin.X, 0), new Point(origin.X, ActualHeight));
        }
    }
}
}
