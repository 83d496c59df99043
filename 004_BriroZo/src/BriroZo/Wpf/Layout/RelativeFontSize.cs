/*
 * A markup extension that yields a FontSize binding scaled by ScaleBy through a ScalingConverter.
 * The source is the element named by RelativeTo, or the RelativeSource if one is given, or
 * otherwise the nearest FrameworkElement ancestor.
 */
using BriroZo.Wpf.Converters;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Layout
{
    public class RelativeFontSize : MarkupExtension
    {
        public RelativeFontSize() : this(1) { }
        public RelativeFontSize(double scaleBy)
        {
            // Zero and negative factors throw; with no arguments the factor is 1.
            ScaleBy = scaleBy > 0 ? scaleBy : throw new ArgumentOutOfRangeException(nameof(scaleBy), "ScaleBy must be positive");
        }

        public double ScaleBy { get; }
        public RelativeSource RelativeSource { get; set; }
        public string RelativeTo { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The two source options exclude each other, so setting both throws.
            if (RelativeSource is not null && RelativeTo is not null)
                throw new InvalidOperationException("You cannot specify both RelativeSource and RelativeTo");
            Binding binding = new()
            {
                Path = new PropertyPath(TextBlock.FontSizeProperty),
                Converter = new ScalingConverter(ScaleBy)
            };
            // An element name takes priority, and RelativeSource is then left unset on the
            // binding.
            if (RelativeTo is not null)
                binding.ElementName = RelativeTo;
            else
                binding.RelativeSource = RelativeSource ?? new(RelativeSourceMode.FindAncestor, typeof(FrameworkElement), 1);
            // Returns what Binding.ProvideValue produces for the current target, not the Binding
            // object itself.
            return binding.ProvideValue(serviceProvider);
        }
    }
}
