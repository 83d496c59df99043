using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using BriroZo.Core.Media;
using BriroZo.Wpf.Media;


namespace BriroZo.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for ImageChooser.xaml
    /// </summary>
    public partial class ImageChooser : UserControl
    {
        /// <summary>
        /// Positive infinity means there is no cap. The XAML binds this to the inner Image's
        /// MaxWidth, inside a Viewbox that scales the result.
        /// </summary>
        public static readonly DependencyProperty MaxDisplayedImageWidthProperty =
            DependencyProperty.Register("MaxDisplayedImageWidth"
                , typeof(double)
                , typeof(ImageChooser)
                , new FrameworkPropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty MaxDisplayedImageHeightProperty =
            DependencyProperty.Register("MaxDisplayedImageHeight"
                , typeof(double)
                , typeof(ImageChooser)
                , new FrameworkPropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty MaxImageWidthProperty =
            DependencyProperty.Register("MaxImageWidth"
                , typeof(int?)
                , typeof(ImageChooser)
                , new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty MaxImageHeightProperty =
            DependencyProperty.Register("MaxImageHeight"
                , typeof(int?)
                , typeof(ImageChooser)
                , new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Binds two-way by default, so a bound source receives the loads and clears made by the
        /// buttons without needing Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty ImageInfoProperty =
            DependencyProperty.Register("ImageInfo"
                , typeof(ImageInfo)
                , typeof(ImageChooser)
                , new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ImageInfo_Changed));


        /// <summary>
        /// Bubbles, so an ancestor can handle ImageInfoChanged for any chooser inside it.
        /// </summary>
        public static RoutedEvent ImageInfoChangedEvent
            = EventManager.RegisterRoutedEvent(name: "ImageInfoChanged"
                                            , routingStrategy: RoutingStrategy.Bubble
                                            , handlerType: typeof(ImageInfoChangedEventHandler)
                                            , ownerType: typeof(ImageChooser));


        // Create a wrapper event for EventArgs handling the RoutedEvent
        public class ImageInfoChangedEventArgs
            : RoutedEventArgs
        {
            /// <summary>
            /// Passing ImageInfoChangedEvent to the base constructor is what lets RaiseEvent route
            /// these args as that event.
            /// </summary>
            public ImageInfoChangedEventArgs(ImageInfo imageInfo)
                : base(ImageChooser.ImageInfoChangedEvent)
            {
                this.ImageInfo = imageInfo;
            }

            // Provided for convenience
            public ImageInfo ImageInfo { get; }
        }


        // Provide CLR accessors for the event
        public event ImageInfoChangedEventHandler ImageInfoChanged
        {
            add => AddHandler(ImageInfoChangedEvent, value);
            remove => RemoveHandler(ImageInfoChangedEvent, value);
        }

        // Provide a strongly-typed delegate for handling the routed
        // event.
        public delegate void ImageInfoChangedEventHandler(
            object sender, ImageInfoChangedEventArgs e);


        // Provide a virtual method for raising the event.
        protected virtual void OnImageInfoChanged(ImageInfo imageInfo)
        {
            var newEventArgs = new ImageInfoChangedEventArgs(imageInfo);
            OnImageInfoChanged(newEventArgs);
        }
        /// <summary>
        /// Override this overload to see or replace the args before they are routed.
        /// </summary>
        protected virtual void OnImageInfoChanged(ImageInfoChangedEventArgs e)
        {
            RaiseEvent(e);
        }






        /// <summary>
        /// Gets or sets the <see cref="BitmapEncoder"/> to use when saving the displayed image.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapEncoder BitmapEncoder { get; set; }

        /// <summary>
        /// Gets or sets the max width, in device-independent pixels, of the image to load in order to display the image.
        /// <para>This property is not related to <seealso cref="MaxImageWidth"/>.</para>
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.Windows.LengthConverter))]
        public double MaxDisplayedImageWidth
        {
            get => (double)GetValue(MaxDisplayedImageWidthProperty);
            set => SetValue(MaxDisplayedImageWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the max height, in device-independent pixels, of the image to load in order to display the image.
        /// <para>This property is not related to <seealso cref="MaxImageHeight"/>.</para>
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.Windows.LengthConverter))]
        public double MaxDisplayedImageHeight
        {
            get => (double)GetValue(MaxDisplayedImageHeightProperty);
            set => SetValue(MaxDisplayedImageHeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the max width, in whole pixels, of the image to load.
        /// <para>This property is used when creating a brand new <see cref="Media.ImageInfo"/>.</para>
        /// <para>This property is not related to <seealso cref="MaxDisplayedImageWidth"/>.</para>
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.Int32Converter))]
        public int? MaxImageWidth
        {
            get => (int?)GetValue(MaxImageWidthProperty);
            set => SetValue(MaxImageWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the max height, in whole pixels, of the image to load.
        /// <para>This property is used when creating a brand new <see cref="Media.ImageInfo"/>.</para>
        /// <para>This property is not related to <seealso cref="MaxDisplayedImageHeight"/>.</para>
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.Int32Converter))]
        public int? MaxImageHeight
        {
            get => (int?)GetValue(MaxImageHeightProperty);
            set => SetValue(MaxImageHeightProperty, value);
        }

        /// <summary>
        /// Null means no image is loaded. The XAML disables the Clear button while this is null.
        /// </summary>
        public ImageInfo? ImageInfo
        {
            get => (ImageInfo?)GetValue(ImageInfoProperty);
            set => SetValue(ImageInfoProperty, value);
        }

        /// <summary>
        /// WPF does not call this when the new value equals the old one, so assigning the same
        /// ImageInfo again raises no event.
        /// </summary>
        private static void ImageInfo_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = (ImageChooser)sender;
            var newValue = (ImageInfo?)e.NewValue;
            c.MainImage.Source = newValue?.GetBitmapImage();
            c.OnImageInfoChanged(newValue);
        }



        public ImageChooser()
        {
            InitializeComponent();
        }



        /// <summary>
        /// A null result from OpenImageFile leaves both the current image and the dirty state
        /// unchanged.
        /// </summary>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            var newImageInfo = ImageInfoUtil.OpenImageFile("Select Image", null);
            if (newImageInfo is not null)
            {
                ImageInfo = newImageInfo;
                // The image is assigned before the control is marked dirty, so ImageInfoChanged
                // has already been raised by the time MarkDirty runs.
                this.MarkDirty();
            }
        }


        /// <summary>
        /// Raises ImageInfoChanged with null and empties the displayed Image through its binding.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            ImageInfo = null;
            this.MarkDirty();
        }


    }
}
