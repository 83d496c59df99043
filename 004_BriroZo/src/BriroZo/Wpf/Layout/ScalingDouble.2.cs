/*
 * Yields a LayoutManager.LayoutScale binding whose value is the stored number times the scale; 12
 * at scale 1.5 gives 18.
 */
namespace BriroZo.Wpf.Layout
{
	public class ScalingDouble : MarkupExtension
	{
		private double _value;

		public ScalingDouble(double Value)
		{
			_value = Value;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return LayoutManager.GetLayoutScaleBinding(layoutScale => _value * layoutScale).ProvideValue(serviceProvider);
		}
	}
}
