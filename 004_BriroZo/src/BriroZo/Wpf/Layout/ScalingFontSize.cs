/*
 * Markup extension that yields a font size bound to the layout scale from LayoutManager. The
 * parameterless form starts from TextBlock's default font size.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace BriroZo.Wpf.Layout;

public class ScalingFontSize : MarkupExtension
{
    public ScalingFontSize()
        : this((double)TextBlock.FontSizeProperty.DefaultMetadata.DefaultValue)
    {
    }

    public ScalingFontSize(double fontSize)
    {
        // Written as a negated comparison so that NaN is rejected along with negative sizes.
        if (!(fontSize >= 0))
            throw new ArgumentOutOfRangeException(nameof(fontSize));

        FontSize = fontSize;
    }

    public double FontSize { get; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // The value tracks the scale, so a FontSize of 12 at a layout scale of 1.5 gives 18.
        return LayoutManager.GetLayoutScaleBinding(
                                                   layoutScale => FontSize * layoutScale
                                                  )
                            .ProvideValue(serviceProvider);
    }
}
