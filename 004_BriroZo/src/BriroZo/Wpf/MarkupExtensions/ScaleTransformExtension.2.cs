/*
 * Returns a new ScaleTransform scaling both axes by ScaleValue, 1 by default, so each use gets its
 * own transform.
 */
namespace BriroZo.Wpf.MarkupExtensions
{
	public class ScaleTransformExtension : MarkupExtension
	{
		public double ScaleValue { get; set; }

		public ScaleTransformExtension() => ScaleValue = 1d;
		public ScaleTransformExtension(double scaleValue) => ScaleValue = scaleValue;

		public override object ProvideValue(IServiceProvider serviceProvider) => new ScaleTransform(ScaleValue, ScaleValue);
	}
}
