using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Defines a binding for showing the text from a <see cref="TextBlock"/> as tool tip, if it is clipped.
/// <![CDATA[
/// Example:
/// <ToolTipService.ToolTip>
///     <TextBlock Text="{mb:ToolTipTextBinding}"/>
/// </ToolTipService.ToolTip>
/// ]]>
/// </summary>
public class ToolTipTextBinding : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Reads Text from the target itself via Self. LayoutClippedBinding throws unless the
        // target is a TextBlock, so this must be set on a TextBlock property.
        var layoutClippedBinding =
            new LayoutClippedBinding
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Path = new PropertyPath(TextBlock.TextProperty)
            };
        return layoutClippedBinding.ProvideValue(serviceProvider);
    }
}
