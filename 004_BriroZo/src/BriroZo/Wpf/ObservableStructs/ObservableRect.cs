/*
 * A mutable rectangle whose four values are set through ObservableObject.SetProperty. An optional
 * handler is subscribed at construction, and an implicit conversion copies the current values into
 * a WPF Rect.
 */
using BriroZo.Core;
using System.ComponentModel;
using System.Windows;

namespace BriroZo.Wpf.ObservableStructs
{
    public class ObservableRect : ObservableObject
    {
        public ObservableRect(PropertyChangedEventHandler eventHandler = null)
        {
            if (eventHandler != null)
                PropertyChanged += eventHandler;
        }

        private double _x;
        private double _y;
        private double _width;
        private double _height;

        public double X
        {
            get => _x;
            set => SetProperty(value, ref _x);
        }
        public double Y
        {
            get => _y;
            set => SetProperty(value, ref _y);
        }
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
        /// The Rect is a snapshot, so later changes are not reflected. WPF's Rect throws
        /// ArgumentException for a negative Width or Height, so such values fail here.
        /// </summary>
        public static implicit operator Rect(ObservableRect rectDelegate) => new Rect()
        {
            X = rectDelegate.X,
            Y = rectDelegate.Y,
            Width = rectDelegate.Width,
            Height = rectDelegate.Height,
        };
    }
}
