/*
 * A small image-and-caption control whose image and text parts are shown or collapsed by the
 * converter methods below. Each part's visibility depends on the current ImageSource, Text and
 * DisplayMode. The image's right margin depends on whether the caption is shown. DisplayMode is an
 * inherited attached property, so an ancestor can set it once for every LabeledImage beneath it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls
{
    public partial class LabeledImage : DockPanel
    {
        public LabeledImage()
        {
            InitializeComponent();

            // Mouse hits pass through to whatever lies underneath, and the control cannot take
            // keyboard focus.
            IsHitTestVisible = false;
            Focusable = false;
        }

        /// <summary>
        /// Adds a 5-unit right gap only when the bound element is not Collapsed, so a lone image
        /// gets no trailing space.
        /// </summary>
        private object MainImageMargin_Convert(object value)
        {
            return ((Visibility)value == Visibility.Collapsed)
                ? default(Thickness)
                : new Thickness(0, 0, 5, 0);
        }

        /// <summary>
        /// The values array is not read; the result comes only from this control's current
        /// ImageSource and DisplayMode.
        /// </summary>
        public object MainImageVisibility_Convert(object[] values)
        {
            return (ImageSource != null && DisplayMode != DisplayModeEnum.TextOnly)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object MainTextBlockVisibility_Convert(object[] values)
        {
            return (Text != null && DisplayMode != DisplayModeEnum.ImageOnly)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register
            (nameof(ImageSource), typeof(ImageSource), typeof(LabeledImage)
            );


        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register
            (nameof(Text), typeof(string), typeof(LabeledImage)
            , new PropertyMetadata(null, null, Coerce_Text)
            );
        /// <summary>
        /// The stored Text is whatever TrimToNull returns for the assigned string, and the text
        /// visibility check compares that coerced value with null.
        /// </summary>
        private static object Coerce_Text(DependencyObject d, object baseValue)
        {
            var text = (string)baseValue;
            return text.TrimToNull();
        }


        public enum DisplayModeEnum { ImageAndText, ImageOnly, TextOnly }
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.RegisterAttached
            (nameof(DisplayMode), typeof(DisplayModeEnum), typeof(LabeledImage)
            , new FrameworkPropertyMetadata(DisplayModeEnum.ImageAndText
                , FrameworkPropertyMetadataOptions.Inherits)
            );
        public static DisplayModeEnum GetDisplayMode(DependencyObject obj) => (DisplayModeEnum)obj.GetValue(DisplayModeProperty);
        public static void SetDisplayMode(DependencyObject obj, DisplayModeEnum value) => obj.SetValue(DisplayModeProperty, value);
        public DisplayModeEnum DisplayMode
        {
            get => GetDisplayMode(this);
            set => SetDisplayMode(this, value);
        }

    }
}
