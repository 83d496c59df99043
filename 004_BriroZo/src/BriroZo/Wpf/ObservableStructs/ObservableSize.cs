/*
 * A mutable width and height set through ObservableObject.SetProperty. An optional change handler
 * is subscribed at construction, and implicit conversions produce a WPF Size or Rect.
 */
using BriroZo.Core;
using System.ComponentModel;
using System.Windows;

namespace BriroZo.Wpf.ObservableStructs
{
    public class ObservableSize : ObservableObject
    {
        public ObservableSize(PropertyChangedEventHandler eventHandler = null)
        {
            if (eventHandler != null)
                PropertyChanged += eventHandler;
        }

        private double _width;
        private double _height;

        public double Width
        {
            get => _width;
            set => SetProperty(value, ref _width);
        }
        public double Height
        {
            get => _height;
            set => SetProperty(value, ref _height);
        }


        /// <summary>
        /// WPF's Size throws ArgumentException for a negative Width or Height, so such values fail
        /// here.
        /// </summary>
        public static implicit operator Size(ObservableSize sizeDelegate) => new Size()
        {
            Width = sizeDelegate.Width,
            Height = sizeDelegate.Height,
        };

        /// <summary>
        /// The resulting Rect sits at the origin (0,0) with this size.
        /// </summary>
        public static implicit operator Rect(ObservableSize sizeDelegate) => new Rect((Size)sizeDelegate);
    }
}
