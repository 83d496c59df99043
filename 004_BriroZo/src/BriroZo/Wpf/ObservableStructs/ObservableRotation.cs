/*
 * A rotation angle plus an observable center point, with an implicit conversion to a
 * RotateTransform.
 */
using BriroZo.Core;
using System.ComponentModel;
using System.Windows.Media;

namespace BriroZo.Wpf.ObservableStructs
{
    public class ObservableRotation : ObservableObject
    {
        public ObservableRotation(PropertyChangedEventHandler eventHandler = null)
        {
            // A change in either coordinate of the center is reported on this object as a change
            // of Center.
            Center = new(delegate { NotifyPropertyChanged(nameof(Center)); });
            if (eventHandler != null)
                PropertyChanged += eventHandler;
        }

        private double _angle;

        public double Angle
        {
            get => _angle;
            set => SetProperty(value, ref _angle);
        }

        public ObservablePoint Center { get; }

        /// <summary>
        /// The transform is a snapshot; it does not follow later changes to Angle or Center.
        /// </summary>
        public static implicit operator RotateTransform(ObservableRotation rotationDelegate) => new RotateTransform()
        {
            CenterX = rotationDelegate.Center.X,
            CenterY = rotationDelegate.Center.Y,
            Angle = rotationDelegate.Angle,
        };
    }
}
