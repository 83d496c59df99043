/*
 * A mutable point whose X and Y setters go through SetProperty to raise change notices; an
 * optional handler is subscribed at construction, and the implicit conversion copies the current
 * coordinates into a WPF Point.
 */
using System.Windows;

namespace BriroZo.Wpf.ObservableStructs
{
	public class ObservablePoint : ObservableObject
	{
		private double _x;
		private double _y;

		public static implicit operator Point(ObservablePoint pointDelegate) => new Point(pointDelegate._x, pointDelegate._y);

		public ObservablePoint(PropertyChangedEventHandler eventHandler = null)
		{
			if(eventHandler is not null) { PropertyChanged += eventHandler; }
		}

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
	}
}
