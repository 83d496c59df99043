/*
 * Markup extensions that return constant values. These are true, false, or a double or int fixed
 * at construction. ProvideValue ignores the service provider.
 */
using System;
using System.Windows.Markup;

namespace BriroZo.Wpf.MarkupExtensions
{
    public abstract class ScalerExtension<T> : MarkupExtension
    {
        /// <summary>
        /// Readonly and set only by the constructor, so every ProvideValue returns the same value.
        /// </summary>
        public readonly T Value;
        public ScalerExtension(T value)
        {
            Value = value;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Value;
        }
    }
    public class TrueExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => true;
    }
    public class FalseExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => false;
    }
    /// <summary>
    /// The primary constructor forwards the XAML argument to the base, where it is stored as Value.
    /// </summary>
    public sealed class DoubleExtension(double value) : ScalerExtension<double>(value)
    {
    }
    public sealed class IntExtension(int value) : ScalerExtension<int>(value)
    {
    }
}
