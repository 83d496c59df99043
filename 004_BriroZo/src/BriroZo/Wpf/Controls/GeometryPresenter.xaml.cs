/*
 * Viewbox subclass that declares bindable properties for a geometry: its size, margin, stroke, and
 * foreground and background brushes. The class only registers these properties and wraps them in
 * CLR accessors. It attaches no change callbacks, so it does not react to changes itself.
 * Foreground and Background reuse existing framework properties through AddOwner, while the rest
 * are new registrations owned by this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for GeometryPresenter.xaml
    /// </summary>
    public partial class GeometryPresenter : Viewbox
    {
        /// <summary>
        /// The 128 by 128 size supplies the defaults of GeometryWidth and GeometryHeight.
        /// </summary>
        public static readonly Size DefaultGeometryDimensions = new Size(128d, 128d);

        /// <summary>
        /// Reuses TextBlock's property and metadata, so Foreground keeps its inheritance: an unset
        /// value comes from the nearest ancestor that sets it.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            TextBlock.ForegroundProperty.AddOwner(typeof(GeometryPresenter));

        /// <summary>
        /// The new metadata changes this type's default from null to Transparent.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            Border.BackgroundProperty.AddOwner(typeof(GeometryPresenter), new PropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// Passing a null callback selects the constructor without a default value, so Geometry
        /// defaults to null and has no change handler. Stroke is registered the same way.
        /// </summary>
        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register("Geometry", typeof(Geometry), typeof(GeometryPresenter),
                new FrameworkPropertyMetadata(default(PropertyChangedCallback)));

        /// <summary>
        /// A default value must match the registered type exactly, so these defaults must be
        /// doubles; an int literal would make registration throw.
        /// </summary>
        public static readonly DependencyProperty GeometryWidthProperty =
            DependencyProperty.Register("GeometryWidth", typeof(double), typeof(GeometryPresenter),
                new FrameworkPropertyMetadata(DefaultGeometryDimensions.Width));

        public static readonly DependencyProperty GeometryHeightProperty =
            DependencyProperty.Register("GeometryHeight", typeof(double), typeof(GeometryPresenter),
                new FrameworkPropertyMetadata(DefaultGeometryDimensions.Height));

        public static readonly DependencyProperty GeometryMarginProperty =
            DependencyProperty.Register("GeometryMargin", typeof(Thickness), typeof(GeometryPresenter),
                new FrameworkPropertyMetadata(default(Thickness)));

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(GeometryPresenter),
                new FrameworkPropertyMetadata(default(PropertyChangedCallback)));

        /// <summary>
        /// Written as 1.0d rather than 1 for the same exact-type rule.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(double), typeof(GeometryPresenter),
                new FrameworkPropertyMetadata(1.0d));

        public GeometryPresenter()
        {
            InitializeComponent();
        }

        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public Brush? Background
        {
            get => (Brush?)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        public Geometry? Geometry
        {
            get => (Geometry?)GetValue(GeometryProperty);
            set => SetValue(GeometryProperty, value);
        }

        public double GeometryWidth
        {
            get => (double)GetValue(GeometryWidthProperty);
            set => SetValue(GeometryWidthProperty, value);
        }

        public double GeometryHeight
        {
            get => (double)GetValue(GeometryHeightProperty);
            set => SetValue(GeometryHeightProperty, value);
        }

        public Thickness GeometryMargin
        {
            get => (Thickness)GetValue(GeometryMarginProperty);
            set => SetValue(GeometryMarginProperty, value);
        }

        public Brush? Stroke
        {
            get => (Brush?)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }
    }
}
