/*
 * Base for shapes that switch brushes while the pointer is directly over them. Fill and Stroke are
 * coerced: when the shape is enabled, has IsHoverEnabled set and is directly under the mouse, Fill
 * becomes HoverFill or the system highlight brush, and Stroke becomes HoverStroke or stays as it
 * is. Changes to the pointer state or to either hover brush re-run that coercion. Subclasses
 * supply the geometry, which is built on first use and cached until InvalidateGeometry, and can
 * optionally be rebuilt on resize.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using BriroZo.Core;

namespace BriroZo.Wpf.Shapes;

public abstract class InteractiveShape
 : Shape
{
    public InteractiveShape()
    {
        // IsInitComplete is set to true by the action passed to Globals.Post, not directly in this
        // constructor.
        Globals.Post(() => IsInitComplete = true);
    }

    /// <summary>
    /// Nothing here sets it back to false.
    /// </summary>
    protected Boolean IsInitComplete { get; private set; }

    protected Boolean ShouldDisplayAsHovered
    {
        get
        {
            // Non-short-circuit &, so all three values are read; the result is the same as &&.
            return IsEnabled & IsHoverEnabled & IsMouseDirectlyOver;
        }
    }

    #region IsHoverEnabled
    public static readonly DependencyProperty IsHoverEnabledProperty
     = DependencyProperty.Register(nameof(IsHoverEnabled),                        typeof(Boolean), typeof(InteractiveShape),
                                   new FrameworkPropertyMetadata(false,
                                                                 FrameworkPropertyMetadataOptions.AffectsRender
                                                                ));

    public Boolean IsHoverEnabled
    {
        get => (Boolean)GetValue(IsHoverEnabledProperty);
        set => SetValue(IsHoverEnabledProperty, value);
    }
    #endregion

    #region HoverFill

    /// <summary>
    /// Re-coercing Fill on change makes a new hover brush take effect at once while the shape is
    /// hovered.
    /// </summary>
    public static readonly DependencyProperty HoverFillProperty =
        DependencyProperty.Register(nameof(HoverFill), typeof(Brush), typeof(InteractiveShape),
                                    new FrameworkPropertyMetadata(null,
                                                                  (s, e) => s.CoerceValue(FillProperty)
                                                                 )
                                   );

    public Brush HoverFill
    {
        get => (Brush)GetValue(HoverFillProperty);
        set => SetValue(HoverFillProperty, value);
    }
    #endregion

    #region HoverStroke

    public static readonly DependencyProperty HoverStrokeProperty =
        DependencyProperty.Register(nameof(HoverStroke), typeof(Brush), typeof(InteractiveShape),
                                    new FrameworkPropertyMetadata(null,
                                                                  (s, e) => s.CoerceValue(StrokeProperty)
                                                                 )
                                   );

    public Brush HoverStroke
    {
        get => (Brush)GetValue(HoverStrokeProperty);
        set => SetValue(HoverStrokeProperty, value);
    }
    #endregion

    static InteractiveShape()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(InteractiveShape),
                                                  new FrameworkPropertyMetadata(typeof(InteractiveShape))
                                                );

        // For this type, Fill defaults to Wheat, and CoerceFill may replace it while hovered.
        FillProperty.OverrideMetadata(typeof(InteractiveShape),
                                      new FrameworkPropertyMetadata(Brushes.Wheat,
                                                                    null,
                                                                    CoerceFill
                                                                   )
                                     );

        StrokeProperty.OverrideMetadata(typeof(InteractiveShape),
                                                new FrameworkPropertyMetadata(null,
                                                                              null,
                                                                              CoerceStroke)
                                              );

        Object CoerceFill(DependencyObject d, Object baseValue)
        {
            var                shape         = (InteractiveShape)d;
            // When the shape is not hovered, the uncoerced value is returned, so a local or styled
            // Fill comes back as soon as the pointer leaves.
            if (!shape.ShouldDisplayAsHovered) return baseValue;

            // Without a HoverFill, the system highlight brush from resources is used.
            var                hoverFill = shape.HoverFill
                                        ?? (Brush)shape.FindResource(SystemColors.HighlightBrushKey);
            return             hoverFill;
        }

        Object CoerceStroke(DependencyObject d, Object baseValue)
        {
            var shape = (InteractiveShape)d;
            if (!shape.ShouldDisplayAsHovered) return baseValue;

            // Without a HoverStroke, the stroke stays the same even while hovered.
            var           hoverStroke = shape.HoverStroke??baseValue;
            return        hoverStroke;
        }
    }

    protected abstract Geometry CreateDefiningGeometry();

    Geometry _definingGeometry;

    /// <summary>
    /// Sealed so every subclass goes through the cache. The geometry is built on first read and
    /// reused until InvalidateGeometry clears it.
    /// </summary>
    protected sealed override Geometry DefiningGeometry
    {
        get
        {
            return _definingGeometry
                ?? (_definingGeometry = CreateDefiningGeometry());
        }
    }


    public virtual void InvalidateGeometry()
    {
        // Clearing the cache before InvalidateVisual makes the next render call
        // CreateDefiningGeometry again.
        _definingGeometry = null;
        InvalidateVisual();
    }

    protected override Size MeasureOverride(Size constraint)
    {
        // The desired size does not depend on the geometry or on the constraint.
        return Size.Empty;
    }

    /// <summary>
    /// Subclasses whose geometry depends on their arranged size override this to return true.
    /// </summary>
    protected virtual Boolean ResizeInvalidatesGeometry => false;

    Size lastFinalSize;
    protected override Size ArrangeOverride(Size finalSize)
    {
        // Only a real change in size counts. lastFinalSize starts at 0×0, so the first arrange
        // with any non-zero size also counts as a change.
        if (finalSize != lastFinalSize)
        {
            lastFinalSize = finalSize;
            if (ResizeInvalidatesGeometry)
            {
                InvalidateGeometry();
            }
        }

        return base.ArrangeOverride(finalSize);
    }

    protected override void OnIsMouseDirectlyOverChanged(DependencyPropertyChangedEventArgs e)
    {
        // ShouldDisplayAsHovered reads IsMouseDirectlyOver, so both brushes are re-coerced
        // whenever the pointer enters or leaves.
        CoerceValue(FillProperty);
        CoerceValue(StrokeProperty);

        base.OnIsMouseDirectlyOverChanged(e);
    }
}
