/*
 * Shows an image, a text label, or both, docked side by side. Hit testing and focus are turned
 * off, so the control never takes input. Text is coerced through TrimToNull on every set. Two
 * visibility methods collapse the image or the text when it is missing or when the inheritable
 * DisplayMode excludes it. A margin method drops the image's right gap whenever the image is
 * collapsed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace BriroZo.Wpf.Controls;

public partial class LabeledImage : DockPanel
{
    public enum DisplayModeEnum { ImageAndText, ImageOnly, TextOnly }
    public LabeledImage()
    {
        InitializeComponent();
        IsHitTestVisible = false;
        Focusable = false;
    }

	/// <summary>
	/// Returns a 5-unit right gap only while the image is shown, so text standing alone is not
	/// pushed right. A collapsed image gets a zero Thickness.
	/// </summary>
	private object MainImageMargin_Convert(object value)
    {
        return (Visibility)value == Visibility.Collapsed ? new() : new Thickness(0, 0, 5, 0);
    }

    public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(nameof(ImageSource), typeof(ImageSource), typeof(LabeledImage), new(null));
    public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(LabeledImage), new(null, null, Coerce_Text));
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    private static object Coerce_Text(DependencyObject d, object baseValue)
    {
        return ((string)baseValue).TrimToNull();
    }
    /// <summary>
    /// The values array is ignored. The result comes from reading ImageSource and DisplayMode on
    /// the control itself.
    /// </summary>
    public object MainImageVisibility_Convert(object[] values)
    {
        return ImageSource != null && DisplayMode != DisplayModeEnum.TextOnly ? Visibility.Visible : Visibility.Collapsed;
    }
    public object MainTextBlockVisibility_Convert(object[] values)
    {
        return Text != null && DisplayMode != DisplayModeEnum.ImageOnly ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Because of the Inherits flag, setting DisplayMode once on an ancestor applies to every
    /// nested LabeledImage that doesn't set its own value.
    /// </summary>
    public static readonly DependencyProperty DisplayModeProperty =
        DependencyProperty.RegisterAttached("DisplayMode", typeof(DisplayModeEnum), typeof(LabeledImage), new FrameworkPropertyMetadata(DisplayModeEnum.ImageAndText, FrameworkPropertyMetadataOptions.Inherits));
    public static DisplayModeEnum GetDisplayMode(DependencyObject obj) => (DisplayModeEnum)obj.GetValue(DisplayModeProperty);
    public static void SetDisplayMode(DependencyObject obj, DisplayModeEnum value) => obj.SetValue(DisplayModeProperty, value);
    public DisplayModeEnum DisplayMode { get => GetDisplayMode(this); set => SetDisplayMode(this, value); }
}
