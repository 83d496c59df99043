/*
 * Registers the dependency properties behind GeometryBasedElement: fill brush, stroke pen,
 * geometry, and a read-only RenderBounds. Each writable property carries VisualPropertyMetadata
 * flags naming which layout or render pass a change requests.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BriroZo.Wpf.Controls
{
    public partial class GeometryBasedElement
    {
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(GeometryBasedElement),
                new VisualPropertyMetadata(Brushes.White
                    , VisualPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default Gray pen of thickness 11 is a single instance, shared by every element that
        /// does not set its own pen.
        /// </summary>
        public static readonly DependencyProperty StrokePenProperty =
            DependencyProperty.Register(nameof(StrokePen), typeof(Pen), typeof(GeometryBasedElement),
                new VisualPropertyMetadata(new Pen(Brushes.Gray, 11)
                    , VisualPropertyMetadataOptions.AffectsMeasure | VisualPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register(nameof(Geometry), typeof(Geometry), typeof(GeometryBasedElement),
                new VisualPropertyMetadata(null, VisualPropertyMetadataOptions.All));

        /// <summary>
        /// The key stays private so only this class can write RenderBounds; the public field at the
        /// next registration serves reads and bindings.
        /// </summary>
        private static readonly DependencyPropertyKey RenderBoundsPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(RenderBounds), typeof(Rect), typeof(GeometryBasedElement),
                new FrameworkPropertyMetadata(default(Rect)));
        public static readonly DependencyProperty RenderBoundsProperty = RenderBoundsPropertyKey.DependencyProperty;
    }
}
