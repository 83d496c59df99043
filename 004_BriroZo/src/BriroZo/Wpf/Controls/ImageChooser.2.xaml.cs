/*
 * Lets the user load an image from a file or clear it, and stores the result in ImageInfo, which
 * binds two-way by default. Each change of ImageInfo, from the buttons or from a binding, goes
 * through the property-changed callback into OnImageInfoChanged. That raises the bubbling
 * ImageInfoChanged routed event with the new value. The button handlers also mark the control
 * dirty. Limits for display size and image size are kept as properties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BriroZo.Core.Media;
using BriroZo.Wpf.Media;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Interaction logic for ImageChooser.xaml
/// </summary>
public partial class ImageChooser : UserControl
{
	/// <summary>
	/// Positive infinity is the default, so there is no display limit; LengthConverter lets XAML
	/// give values with units such as "2in".
	/// </summary>
	public static readonly DependencyProperty MaxDisplayedImageWidthProperty =
		DependencyProperty.Register("MaxDisplayedImageWidth", typeof(double), typeof(ImageChooser),
			new FrameworkPropertyMetadata(double.PositiveInfinity));

	[TypeConverter(typeof(LengthConverter))]
	public double MaxDisplayedImageWidth
	{
		get => (double)GetValue(MaxDisplayedImageWidthProperty);
		set => SetValue(MaxDisplayedImageWidthProperty, value);
	}

	public static readonly DependencyProperty MaxDisplayedImageHeightProperty =
		DependencyProperty.Register("MaxDisplayedImageHeight", typeof(double), typeof(ImageChooser),
			new FrameworkPropertyMetadata(double.PositiveInfinity));

	[TypeConverter(typeof(LengthConverter))]
	public double MaxDisplayedImageHeight
	{
		get => (double)GetValue(MaxDisplayedImageHeightProperty);
		set => SetValue(MaxDisplayedImageHeightProperty, value);
	}

	/// <summary>
	/// Null means no pixel limit has been set.
	/// </summary>
	public static readonly DependencyProperty MaxImageWidthProperty =
		DependencyProperty.Register("MaxImageWidth", typeof(int?), typeof(ImageChooser),
			new FrameworkPropertyMetadata(null));

	[TypeConverter(typeof(Int32Converter))]
	public int? MaxImageWidth
	{
		get => (int?)GetValue(MaxImageWidthProperty);
		set => SetValue(MaxImageWidthProperty, value);
	}

	public static readonly DependencyProperty MaxImageHeightProperty =
		DependencyProperty.Register("MaxImageHeight", typeof(int?), typeof(ImageChooser),
			new FrameworkPropertyMetadata(null));

	[TypeConverter(typeof(Int32Converter))]
	public int? MaxImageHeight
	{
		get => (int?)GetValue(MaxImageHeightProperty);
		set => SetValue(MaxImageHeightProperty, value);
	}

	public static readonly DependencyProperty ImageInfoProperty =
		DependencyProperty.Register("ImageInfo", typeof(ImageInfo), typeof(ImageChooser),
		new FrameworkPropertyMetadata(null,
			  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			  ImageInfo_Changed));

	public ImageInfo ImageInfo
	{
		get => (ImageInfo)GetValue(ImageInfoProperty);
		set => SetValue(ImageInfoProperty, value);
	}

	/// <summary>
	/// The direct cast throws if sender is not an ImageChooser. WPF calls this only when the new
	/// value differs from the old, and NewValue is null after a clear, so the event then carries
	/// null.
	/// </summary>
	private static void ImageInfo_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
	{
		ImageChooser imageChooser = (ImageChooser)sender;
		ImageInfo imageInfo = (ImageInfo)e.NewValue;
		imageChooser.OnImageInfoChanged(imageInfo);
	}

	public ImageChooser()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The base constructor gets ImageInfoChangedEvent, so RaiseEvent knows which routed event
	/// these arguments belong to.
	/// </summary>
	public class ImageInfoChangedEventArgs : RoutedEventArgs
	{
		public ImageInfoChangedEventArgs(ImageInfo imageInfo)
			: base(ImageInfoChangedEvent)
		{
			ImageInfo = imageInfo;
		}

		public ImageInfo ImageInfo
		{
			get;
		}
	}

	public delegate void ImageInfoChangedEventHandler(object sender, ImageInfoChangedEventArgs e);

	/// <summary>
	/// With Bubble routing, handlers on ancestor elements also receive the event after this
	/// control.
	/// </summary>
	public static RoutedEvent ImageInfoChangedEvent =
	   EventManager.RegisterRoutedEvent("ImageInfoChanged", RoutingStrategy.Bubble,
		   typeof(ImageInfoChangedEventHandler), typeof(ImageChooser));

	public event ImageInfoChangedEventHandler ImageInfoChanged
	{
		add { AddHandler(ImageInfoChangedEvent, value); }
		remove { RemoveHandler(ImageInfoChangedEvent, value); }
	}

	/// <summary>
	/// Two overloads let a subclass hook in either before or after the arguments are built.
	/// </summary>
	protected virtual void OnImageInfoChanged(ImageInfo imageInfo)
	{
		ImageInfoChangedEventArgs e = new(imageInfo);
		OnImageInfoChanged(e);
	}

	protected virtual void OnImageInfoChanged(ImageInfoChangedEventArgs e) => RaiseEvent(e);

	public BitmapEncoder BitmapEncoder
	{
		get;
		set;
	}

	private void LoadButton_Click(object sender, RoutedEventArgs e)
	{
		// On null, the current image and dirty state are left unchanged.
		ImageInfo image = ImageInfoUtil.OpenImageFile("Select Image");
		if (image is not null)
		{
			ImageInfo = image;
			this.MarkDirty();
		}
	}

	private void ClearButton_Click(object sender, RoutedEventArgs e)
	{
		// Runs even when no image is set, so the control is marked dirty in that case too.
		ImageInfo = null;
		this.MarkDirty();
	}
}
