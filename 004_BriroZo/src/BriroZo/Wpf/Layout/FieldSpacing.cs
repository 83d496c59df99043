/*
 * Builds a SelfBinding for LabeledItemPanel.FieldSpacingProperty. Its DoubleToThicknessConverter
 * is given per-edge values taken from one, two or four numbers.
 */
using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Converters;
using System.Windows;

namespace BriroZo.Wpf.Layout
{
    public class FieldSpacing : SelfBinding
    {
        /// <summary>
        /// With no arguments, every edge gets 1.
        /// </summary>
        public FieldSpacing() : this(1) { }
        public FieldSpacing(double value) : this(value, value, value, value) { }
        /// <summary>
        /// The first value goes to left and right, the second to top and bottom, so (2, 0) gives
        /// Thickness(2, 0, 2, 0).
        /// </summary>
        public FieldSpacing(double leftRight, double topBottom) : this(leftRight, topBottom, leftRight, topBottom) { }
        public FieldSpacing(double left, double top, double right, double bottom) : base(LabeledItemPanel.FieldSpacingProperty)
        {
            // The mask must be assigned before the converter is built, because the converter takes
            // it as an argument.
            EdgeScalingMask = new Thickness(left, top, right, bottom);
            Converter = new DoubleToThicknessConverter(EdgeScalingMask, 1);
        }
        public Thickness EdgeScalingMask { get; }
    }
}
