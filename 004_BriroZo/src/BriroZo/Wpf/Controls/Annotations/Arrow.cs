/*
 * Defines an arrow-shaped annotation whose size is kept in shared preferences. The constructor
 * reads the stored size, and every render-size change after initialization writes it back, so each
 * new arrow starts at the last size used. The outline is rebuilt from the actual width and height,
 * with the head and body as fixed fractions of the height. A nested adorner adds one extra handle,
 * and dragging it changes only the height.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Media;

namespace BriroZo.Wpf.Controls.Annotations;

public class Arrow : ShapeAnnotation, IAdornerProvider
{
    static Arrow()
    {
        // These defaults hold only until the instance constructor assigns the stored preference
        // size. MinHeight 20 keeps the laid-out height at 20 or more even when the drag handler
        // sets less.
        WidthProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(180.0));
        HeightProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(100.0));
        OriginOffsetProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(new Point(0, 0.5)));
        MinHeightProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(20.0));
    }

    public Arrow()
    {
        Width = JsonPersistedFile<Preferences>.Shared.ArrowSize.Width;
        Height = JsonPersistedFile<Preferences>.Shared.ArrowSize.Height;
    }

    public System.Windows.Documents.Adorner ProvideAdorner() => new Adorner(this);
    
    public class Adorner : VectorHandleAdorner<Arrow>
    {
        public readonly Handle WidthHandle;
        
        public Adorner(Arrow arrow) : base(arrow)
        {
            Children.Add(WidthHandle = new RectHandle(AdornedElement, HandleTrackingMode.HorizontalAndVertical));

            WidthHandle.Drag += WidthHandle_Drag;
        }
        
        protected override Size ArrangeOverride(Size finalSize)
        {
            double offset = 15;
            
            // Places the handle on the right edge, 15 units above the vertical middle; with a
            // height of 100 that is y 35.
            WidthHandle.Arrange(AdornedElement.ActualWidth, 0.5 * AdornedElement.ActualHeight - offset);
            
            return base.ArrangeOverride(finalSize);
        }
        
        DragInfo? dragInfo;
        
        private class DragInfo
        {
            public DragInfo(Arrow arrow)
            {
                ArrowHeight = arrow.ActualHeight;
            }

            public readonly double ArrowHeight;
        }
        
        /// <summary>
        /// A Start event records the height at drag start, and every later event computes from that
        /// snapshot, so a Start must come first to set dragInfo. A Y delta of -40 on an arrow 100
        /// high gives 100 + 20 = 120, and the result is clamped at 0.
        /// </summary>
        private void WidthHandle_Drag(object? sender, Handle.DragEventArgs e)
        {
            if (e.DragMode == HandleDragMode.Start)
            {
                dragInfo = new DragInfo(AdornedElement);
            }
            else
            {
                double yDelta = -e.LocalMouseDelta.Y / 2;
                
                AdornedElement.Height = Math.Max(dragInfo!.ArrowHeight + yDelta, 0);
            }
        }
    }

    protected override Geometry CreateDefiningGeometry()
    {
        var actualHeight = ActualHeight;
        
        /// Valor proporcionalmente fixo para o corpo da seta.
        var arrowBodyHeight = actualHeight * 0.35;
        
        var arrowHeadHeight = actualHeight * 0.6;
        
        var arrowWidth = ActualWidth;
        
        var arrowMidHeight = actualHeight / 2;
        var bodyHalfHeight = arrowBodyHeight / 2;

        // With height 100 and width 180 the body is 35 high, the head value is 60 and the midline
        // is 50, so the body edges fall at y 32.5 and 67.5.
        var y = arrowMidHeight - bodyHalfHeight;
        
        // Criando a geometria propriamente da seta.
        var geometry = new GeometryBuilder(0, arrowMidHeight, isFirstPointConnected: true, FillRule.Nonzero)
            .LineTo(arrowHeadHeight, 0, isRelative: true, isMirrorImaged: true)
            .LineTo(arrowHeadHeight, y, isRelative: true, isMirrorImaged: true)
            .LineTo(arrowWidth, y, isRelative: true, isMirrorImaged: true)
            .LineTo(arrowWidth, y + arrowBodyHeight, isRelative: true, isMirrorImaged: true)
            .LineTo(arrowHeadHeight, y + arrowBodyHeight, isRelative: true, isMirrorImaged: true)
            .LineTo(arrowHeadHeight, actualHeight, isRelative: true, isMirrorImaged: true);

        return geometry;
    }
    
    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        if (IsInitComplete)
            JsonPersistedFile<Preferences>.Shared.ArrowSize = this.GetActualSize();

        base.OnRenderSizeChanged(sizeInfo);
    }
}
