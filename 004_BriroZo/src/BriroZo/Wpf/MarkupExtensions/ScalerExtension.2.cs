/*
 * Markup extensions that return fixed values: True and False give the booleans, while
 * DoubleExtension and IntExtension return the number passed to their constructor through the
 * generic base.
 */
namespace BriroZo.Wpf.MarkupExtensions
{
	public abstract class ScalerExtension<T> : MarkupExtension
	{

		public readonly T Value;

		public ScalerExtension(T value) => Value = value;

		/// <summary>
		/// The value is boxed to object when returned.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) => Value;
	}

	public class TrueExtension : MarkupExtension
	{
		public override object ProvideValue(IServiceProvider serviceProvider) => true;
	}

	public class FalseExtension : MarkupExtension
	{
		public override object ProvideValue(IServiceProvider serviceProvider) => false;
	}

	public sealed class DoubleExtension : ScalerExtension<double>
	{
		public DoubleExtension(double value) : base(value) { }
	}

	public sealed class IntExtension : ScalerExtension<int>
	{
		public IntExtension(int value) : base(value) { }
	}
}
