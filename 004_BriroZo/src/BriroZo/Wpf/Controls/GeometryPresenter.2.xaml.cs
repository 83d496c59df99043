/*
 * Presents a Geometry with foreground, background, size and margin settings that the XAML part can
 * bind to. Foreground and Background reuse existing WPF property identifiers through AddOwner
 * instead of registering new ones. Background gets its own default of Transparent. Width and
 * height default to 128 each.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Interaction logic for GeometryPresenter.xaml
/// </summary>
public partial class GeometryPresenter
{
	/// <summary>
	/// Static initializers run in textual order, so this field must stay above the width and height
	/// registrations; moved below them, those defaults would read an all-zero Size.
	/// </summary>
	public static readonly Size DefaultGeometryDimensions = new(128, 128);

	public GeometryPresenter() => InitializeComponent();

	public static readonly DependencyProperty ForegroundProperty =
		TextBlock.ForegroundProperty.AddOwner(typeof(GeometryPresenter));

	public Brush Foreground
	{
		get => (Brush)GetValue(ForegroundProperty);
		set => SetValue(ForegroundProperty, value);
	}

	/// <summary>
	/// The new metadata replaces the inherited default for this owner, so an unset Background is
	/// Transparent.
	/// </summary>
	public static readonly DependencyProperty BackgroundProperty =
		Border.BackgroundProperty.AddOwner(typeof(GeometryPresenter),
			new PropertyMetadata(Brushes.Transparent));

	public Brush Background
	{
		get => (Brush)GetValue(BackgroundProperty);
		set => SetValue(BackgroundProperty, value);
	}

	/// <summary>
	/// Defaults to null, so nothing is shown until a geometry is set.
	/// </summary>
	public static readonly DependencyProperty GeometryProperty =
		DependencyProperty.Register(nameof(Geometry), typeof(Geometry),
			typeof(GeometryPresenter),
			new FrameworkPropertyMetadata(null));

	public Geometry Geometry
	{
		get => (Geometry)GetValue(GeometryProperty);
		set => SetValue(GeometryProperty, value);
	}

	public static readonly DependencyProperty GeometryWidthProperty =
		DependencyProperty.Register(nameof(GeometryWidth), typeof(double), typeof(GeometryPresenter),
		new FrameworkPropertyMetadata(DefaultGeometryDimensions.Width));

	public double GeometryWidth
	{
		get => (double)GetValue(GeometryWidthProperty);
		set => SetValue(GeometryWidthProperty, value);
	}

	public static readonly DependencyProperty GeometryHeightProperty =
		DependencyProperty.Register(nameof(GeometryHeight), typeof(double), typeof(GeometryPresenter),
		new FrameworkPropertyMetadata(DefaultGeometryDimensions.Height));

	public double GeometryHeight
	{
		get => (double)GetValue(GeometryHeightProperty);
		set => SetValue(GeometryHeightProperty, value);
	}

	/// <summary>
	/// Defaults to a zero Thickness on every side.
	/// </summary>
	public static readonly DependencyProperty GeometryMarginProperty =
		DependencyProperty.Register(nameof(GeometryMargin), typeof(Thickness), typeof(GeometryPresenter),
		new FrameworkPropertyMetadata(new Thickness()));

	public Thickness GeometryMargin
	{
		get => (Thickness)GetValue(GeometryMarginProperty);
		set => SetValue(GeometryMarginProperty, value);
	}
}
