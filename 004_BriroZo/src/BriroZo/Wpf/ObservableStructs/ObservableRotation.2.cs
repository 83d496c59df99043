/*
 * A rotation holding an angle and an observable center point, convertible to a new RotateTransform
 * built from their current values.
 */
using System.Windows.Media;

namespace BriroZo.Wpf.ObservableStructs
{
	public class ObservableRotation : ObservableObject
	{
		private double _angle;

		public static implicit operator RotateTransform(ObservableRotation rotationDelegate) => new RotateTransform
		{
			CenterX = rotationDelegate.Center.X,
			CenterY = rotationDelegate.Center.Y,
			Angle = rotationDelegate.Angle
		};

		public ObservableRotation(PropertyChangedEventHandler eventHandler = null)
		{
			// Changes to Center's X or Y are relayed as a change of Center itself, so listeners on
			// the rotation see them.
			Center = new ObservablePoint((object s, PropertyChangedEventArgs e) => NotifyPropertyChanged(nameof(Center)));
			if (eventHandler is not null) { PropertyChanged += eventHandler; }
		}

		public double Angle
		{
			get => _angle;
			set => SetProperty(value, ref _angle);
		}

		public ObservablePoint Center { get; }
	}
}
