/*
 * Yields a binding to another element's FontSize, passed through a ScalingConverter built from
 * ScaleBy. The source is the element named by RelativeTo, else the given RelativeSource, else the
 * nearest FrameworkElement ancestor.
 */
namespace BriroZo.Wpf.Layout
{
	public class RelativeFontSize : MarkupExtension
	{
		public double ScaleBy { get; }

		public RelativeSource RelativeSource { get; set; }
		public string RelativeTo { get; set; }

		public RelativeFontSize() : this(1) { }
		/// <summary>
		/// Zero or negative factors throw here, so 0.5 is accepted but 0 is not.
		/// </summary>
		public RelativeFontSize(double scaleBy) => ScaleBy = scaleBy <= 0 ? throw new ArgumentOutOfRangeException("ScaleBy must be positive") : scaleBy;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (RelativeSource != null && RelativeTo != null)
				throw new InvalidOperationException("You cannot specify both RelativeSource and RelativeTo");

			Binding fontSizeBinding = new Binding
			{
				Path = new PropertyPath(TextBlock.FontSizeProperty),
				Converter = new ScalingConverter(ScaleBy),
			};

			if (RelativeTo != null) fontSizeBinding.ElementName = RelativeTo;
			else fontSizeBinding.RelativeSource = RelativeSource ?? new RelativeSource(RelativeSourceMode.FindAncestor, typeof(FrameworkElement), 1);

			return fontSizeBinding.ProvideValue(serviceProvider);
		}
	}
}
