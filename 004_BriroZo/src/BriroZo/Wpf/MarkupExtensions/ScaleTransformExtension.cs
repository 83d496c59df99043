/*
 * Returns a fresh ScaleTransform with ScaleValue on both axes for each use, with 1 as the default.
 * A new instance per call means targets never share one transform object.
 */
using System.Windows.Markup;
using System.Windows.Media;

namespace BriroZo.Wpf.MarkupExtensions
{
    public class ScaleTransformExtension : MarkupExtension
    {
        public ScaleTransformExtension()
        {
            ScaleValue = 1;
        }

        public ScaleTransformExtension(double scaleValue)
        {
            ScaleValue = scaleValue;
        }

        public double ScaleValue { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new ScaleTransform()
            {
                ScaleX = ScaleValue,
                ScaleY = ScaleValue
            };
        }
    }
}
