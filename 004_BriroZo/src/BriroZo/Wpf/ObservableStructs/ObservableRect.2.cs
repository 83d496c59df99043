/*
 * A mutable rectangle whose X, Y, Width and Height setters raise change notices through
 * SetProperty, with an optional handler subscribed at construction.
 */
using System.Windows;

namespace BriroZo.Wpf.ObservableStructs
{
	public class ObservableRect : ObservableObject
	{
		private double _x;
		private double _y;
		private double _width;
		private double _height;

		/// <summary>
		/// Each value is set through the Rect initializer, so a negative Width or Height throws
		/// here rather than when it was stored.
		/// </summary>
		public static implicit operator Rect(ObservableRect rectDelegate) => new Rect
		{
			X = rectDelegate.X,
			Y = rectDelegate.Y,
			Width = rectDelegate.Width,
			Height = rectDelegate.Height
		};

		public ObservableRect(PropertyChangedEventHandler eventHandler = null)
		{
			if (eventHandler is not null) { PropertyChanged += eventHandler; }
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
	}
}
