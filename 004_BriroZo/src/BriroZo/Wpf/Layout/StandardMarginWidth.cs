/*
 * Binding to the target's own inherited StandardMargins.Width that multiplies it by Scale. For
 * example, a width of 8 with scale 2 gives 16.
 */
using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Layout;

public class StandardMarginWidth : SelfBinding
{
    public StandardMarginWidth()
        : this(1) { }

    public StandardMarginWidth(double scale)
        : base(StandardMargins.WidthProperty)
    {
        Scale = scale;

        Converter = new InlineConverter { Convert = convert };
    }

    public double Scale { get; }

    private object convert(object value)
    {
        // The bound value is cast to double, matching the attached property's registered type.
        double source = (double)value;

        return source * Scale;
    }
}
