using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using BriroZo.Win32;


namespace BriroZo.Wpf.Controls
{
    /// <summary>
    /// Defines the base class for <see cref="UIElement"/> instances that are primarily concerned with geometric content, such as "arbitrary" shapes.
    /// </summary>
    public abstract partial class GeometryBasedElement
        : UIElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryBasedElement"/> class.
        /// </summary>
        public GeometryBasedElement()
            : base()
        {

            
            
        }

        /// <summary>
        /// Assigns through the dependency property, so the geometry becomes a local value and
        /// overrides the registered default.
        /// </summary>
        public GeometryBasedElement(Geometry geometry)
        {
            Geometry = geometry;
        }

        public GeometryBasedElement(Geometry geometry
            , Brush fill, Pen strokePen)
        {
            Geometry = geometry;
            Fill = fill;
            StrokePen = strokePen;
        }

        /// <summary>
        /// Gets or sets a brush with which to paint this <see cref="GeometryBasedElement"/> instance.
        /// </summary>
        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        /// <summary>
        /// Gets or sets a pen with which to paint the edge of this <see cref="GeometryBasedElement"/> instance.
        /// </summary>
        public Pen StrokePen
        {
            get => (Pen)GetValue(StrokePenProperty);
            set => SetValue(StrokePenProperty, value);
        }
        private static void StrokePen_PropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) => ((GeometryBasedElement)d).InvalidateMeasure();

        /// <summary>
        /// Gets or sets a <see cref="Geometry"/> with which to represent this <see cref="GeometryBasedElement"/> instance.
        /// </summary>
        public Geometry? Geometry
        {
            get => (Geometry?)GetValue(GeometryProperty);
            set => SetValue(GeometryProperty, value);
        }

        /// <summary>
        /// Gets the total painting bounds of this <see cref="GeometryBasedElement"/> instance's geometry.
        /// </summary>
        public Rect RenderBounds
        {
            get => (Rect)GetValue(RenderBoundsProperty);
            private set => SetValue(RenderBoundsPropertyKey, value);
        }

        #region Layout/Arrange/Render


        /// <summary>
        /// The bounds come from GetRenderBounds with the stroke pen, so the stroke width enlarges
        /// them. RenderSize takes the size of those bounds.
        /// </summary>
        protected override Size MeasureCore(Size availableSize)
        {
            var geometry = Geometry;

            // A null geometry gives default(Rect), which is a zero-sized rect at the origin and
            // not Rect.Empty.
            RenderBounds = geometry == null ? default : geometry.GetRenderBounds(StrokePen);

            RenderSize = RenderBounds.Size;

            return RenderBounds.IsEmpty ? default : RenderBounds.Size;
        }


        protected override void ArrangeCore(Rect finalRect)
        {
            var r = RenderBounds;
            var rsize = RenderSize;

            base.ArrangeCore(finalRect);
        }


        /// <summary>
        /// WPF allows a null brush or pen in DrawGeometry. In that case the fill or the outline is
        /// simply not drawn.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            var r = RenderBounds;
            var rsize = RenderSize;

            drawingContext.DrawGeometry(Fill, StrokePen, Geometry);
        }

        public void Arrange(Point renderOrigin)
        {


        }
        #endregion
    }
}
