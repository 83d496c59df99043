using BriroZo.Wpf.ObservableStructs;
using BriroZo.Wpf.Windows;

namespace BriroZo.Wpf.Layout
{
	public static class LayoutManager
	{
		public static event PropertyChangedEventHandler StaticPropertyChanged;

		private static double _layoutScale = 1d;

		public static double LayoutScale
		{
			get => _layoutScale;
			set
			{
				if (_layoutScale == value)
					return;

				// A new value of zero or less is rejected.
				if (value <= 0)
					throw new InvalidPropertyValueException("LayoutScale must be positive");

				// Values within 2 percent of 1 snap to exactly 1. For example, 1.015 becomes 1.
				_layoutScale = value.IsInRange(0.98, 1.02) ? 1 : value;

				// Bindings to a static property listen through StaticPropertyChanged.
				StaticPropertyChanged?.Notify(nameof(LayoutScale));
			}
		}

		public static readonly RoutedUICommand ResetLayout = CommandHelper.CreateUiCommand("Reset Layout...", nameof(ResetLayout), typeof(LayoutManager));

		/// <summary>
		/// The binding has no Source; its path resolves to the static LayoutScale, so it updates
		/// when the scale changes.
		/// </summary>
		public static Binding GetLayoutScaleBinding(Func<double, object> convert)
		{
			// Get the value of the binding and apply the packed function to it.
			// So, returnValue = convert(layoutValue)
			Binding convertBinding = new Binding
			{
				Path = new PropertyPath(typeof(LayoutManager).GetProperty(nameof(LayoutScale))),
				Converter = new InlineConverter
				{
					Convert = layoutScale => convert((double)layoutScale),
				}
			};

			return convertBinding;
		}
	}
}
