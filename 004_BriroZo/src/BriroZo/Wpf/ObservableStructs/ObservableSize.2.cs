/*
 * A mutable size whose Width and Height setters raise change notices, with an optional handler
 * subscribed at construction and conversions to Size and Rect.
 */
using System.Windows;

namespace BriroZo.Wpf.ObservableStructs
{
	public class ObservableSize : ObservableObject
	{
		private double _width;
		private double _height;

		public static implicit operator Size(ObservableSize sizeDelegate) => new Size
		{
			Width = sizeDelegate.Width,
			Height = sizeDelegate.Height
		};

		/// <summary>
		/// The Rect conversion places the size at the origin (0,0); negative dimensions throw in
		/// the Size conversion.
		/// </summary>
		public static implicit operator Rect(ObservableSize sizeDelegate) => new Rect((Size)sizeDelegate);

		public ObservableSize(PropertyChangedEventHandler eventHandler = null)
		{
			if (eventHandler is not null) { PropertyChanged += eventHandler; }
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
