/*
 * Binds to LabeledItemPanel.FieldSpacingProperty and passes that value through a
 * DoubleToThicknessConverter built from the four edge values and 1; two values mean left/right,
 * then top/bottom.
 */
namespace BriroZo.Wpf.Layout
{
	public class FieldSpacing : SelfBinding
	{
		public Thickness EdgeScalingMask { get; }

		public FieldSpacing() : this(1) { }
		public FieldSpacing(double value) : this(value, value, value, value) { }
		public FieldSpacing(double leftRight, double topBottom) : this(leftRight, topBottom, leftRight, topBottom) { }
		public FieldSpacing(double left, double top, double right, double bottom) : base(LabeledItemPanel.FieldSpacingProperty)
		{
			EdgeScalingMask = new Thickness(left, top, right, bottom);

			Converter = new DoubleToThicknessConverter(EdgeScalingMask, 1d);
		}
	}
}
