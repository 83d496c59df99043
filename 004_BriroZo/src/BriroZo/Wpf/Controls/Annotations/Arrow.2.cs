/*
 * Draws an arrow annotation as one closed polygon whose tip is at the left middle and whose head
 * and bar are sized from the current height. A new arrow takes its width and height from the
 * shared persisted preferences, and once initialization is complete every size change is written
 * back, so the next arrow starts at the last size used. The nested adorner adds one handle at the
 * right edge. Dragging that handle changes only the height, measured against the height captured
 * when the drag started.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Media;
using BriroZo.Core.Settings;

namespace BriroZo.Wpf.Controls.Annotations
{
    public class Arrow : ShapeAnnotation, IAdornerProvider
    {
        public class Adorner : VectorHandleAdorner<Arrow>
        {
            private class DragInfo
            {
                /// <summary>
                /// Height captured once at drag start, so each drag event applies the total mouse
                /// delta to a fixed baseline instead of adding up per-event changes.
                /// </summary>
                public readonly double ArrowHeight;

                public DragInfo(Arrow arrow)
                {
                    ArrowHeight = arrow.ActualHeight;
                }
            }

            private DragInfo dragInfo;
            public readonly Handle WidthHandle;

            public Adorner(Arrow arrow) : base(arrow)
            {
                Children.Add(WidthHandle = new RectHandle(AdornedElement, HandleTrackingMode.HorizontalAndVertical));
                WidthHandle.Drag += WidthHandle_Drag;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                // Puts the handle on the right edge, 15 units above the vertical center.
                WidthHandle.Arrange(AdornedElement.ActualWidth, 0.5*AdornedElement.ActualHeight - 15);
                return base.ArrangeOverride(finalSize);
            }

            private void WidthHandle_Drag(object sender, Handle.DragEventArgs e)
            {
                if (e.DragMode == Handle.DragModeEnum.DragStart)
                {
                    dragInfo = new DragInfo(AdornedElement);
                }
                else
                {
                    // Dragging up makes the arrow taller at half the mouse speed: with a 100 start
                    // height and a delta Y of -20, heightDelta is 10 and the height becomes 110.
                    // Max keeps the height from going negative.
                    var heightDelta = -(e.LocalMouseDelta.Y/2);
                    AdornedElement.Height = Math.Max(dragInfo.ArrowHeight + heightDelta, 0);
                }
            }
        }

        static Arrow()
        {
            WidthProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(180.0));
            HeightProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(100.0));
            // An origin offset of (0, 0.5) matches the arrow tip at the left edge, halfway down.
            OriginOffsetProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(new Point(0, 0.5)));
            MinHeightProperty.OverrideMetadata(typeof(Arrow), new FrameworkPropertyMetadata(20.0));
        }


        public Arrow()
        {
            // These preference values replace the metadata defaults of 180 by 100 set in the
            // static constructor.
            Width = JsonPersistedFile<Preferences>.Shared.ArrowSize.Width;
            Height = JsonPersistedFile<Preferences>.Shared.ArrowSize.Height;
        }

        public System.Windows.Documents.Adorner ProvideAdorner() => new Adorner(this);

        protected override Geometry CreateDefiningGeometry()
        {
            // Worked trace for 180 by 100: barHeight 35, arrowLength 60, middleHeight 50, y1 32.5.
            // Points run (0,50), (60,0), (60,32.5), (180,32.5), (180,67.5), (60,67.5), (60,100),
            // then close back to the tip.
            var actualHeight = ActualHeight;
            var barHeight = actualHeight*0.35;
            var arrowLength = actualHeight*0.6;
            var arrowWidth = ActualWidth;
            var middleHeight = actualHeight/2;

            var barHalfHeight = barHeight/2;
            var y1 = middleHeight - barHalfHeight;

            var geometryBuilder = new GeometryBuilder(0, middleHeight, isClosed: true, fillRule: FillRule.Nonzero)
                .LineTo(arrowLength, 0)
                .LineTo(arrowLength, y1)
                .LineTo(arrowWidth, y1)
                .LineTo(arrowWidth, y1 + barHeight)
                .LineTo(arrowLength, y1 + barHeight)
                .LineTo(arrowLength, actualHeight);

            return geometryBuilder;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Sizes set before initialization completes are not written back to the preferences.
            if (IsInitComplete)
                JsonPersistedFile<Preferences>.Shared.ArrowSize = this.GetActualSize();

            base.OnRenderSizeChanged(sizeInfo);
        }
    }
}
