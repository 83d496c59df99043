/*
 * Declares keys for the border width and the layout spacing, and builds Thickness values from
 * them. The two plain key extensions resolve dynamically. ControlBorderThicknessExtension and
 * LayoutThicknessExtension instead read the resource once inside ProvideValue and return a fixed
 * Thickness, so later changes to those resources do not reach values already produced. Both first
 * look the resource up from the target element, and fall back to application resources when the
 * target is not a FrameworkElement.
 */
using System;
using System.Windows;
using System.Windows.Markup;


#nullable disable

namespace BriroZo.Wpf.Resources
{
    public static class Metrics
    {
        public static ComponentResourceKey ControlBorderWidthKey = ResourceKeyGenerator.GenerateKey(() => ControlBorderWidthKey);

        public static ComponentResourceKey LayoutSpacingKey = ResourceKeyGenerator.GenerateKey(() => LayoutSpacingKey);
    }

    /// <summary>
    /// Returns the value of <see cref="Metrics.ControlBorderWidthKey"/>.
    /// </summary>
    public sealed class ControlBorderWidthExtension
       : DynamicResourceExtension
    {
        public ControlBorderWidthExtension()
            : base(Metrics.ControlBorderWidthKey)
        { }
    }

    public class ControlBorderThicknessExtension
        : MarkupExtension
    {
        /// <summary>
        /// Can be set in XAML to scale by a different double resource instead of the control border
        /// width.
        /// </summary>
        public object BorderWidthResourceKey { get; set; } = Metrics.ControlBorderWidthKey;

        public ControlBorderThicknessExtension()
            : this(1)
        { }

        public ControlBorderThicknessExtension(double scale)
            : this(scale, scale, scale, scale)
        { }

        /// <summary>
        /// The arguments map to left, top, right, bottom as (leftRight, topBottom, leftRight,
        /// topBottom).
        /// </summary>
        public ControlBorderThicknessExtension(double leftRight, double topBottom)
            : this(leftRight, topBottom, leftRight, topBottom)
        { }

        public ControlBorderThicknessExtension(double left, double top, double right, double bottom)
        {
            // The four numbers are multipliers, not sizes; each is multiplied by the resolved
            // border width in ProvideValue.
            ScalingMask = new Thickness(left, top, right, bottom);
        }

        private Thickness ScalingMask { get; set; }

        public sealed override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A Setter or a FrameworkContentElement target is not a FrameworkElement. In those
            // cases the lookup falls back to Application.Current.
            var targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            var targetElement = targetProvider.TargetObject as FrameworkElement;

            // The resource must be a double or the cast throws. FindResource throws when the key
            // is found in neither scope.
            var width = targetElement != null
               ? (double)targetElement.FindResource(BorderWidthResourceKey)
               : (double)Application.Current.FindResource(BorderWidthResourceKey);

            // With a border width of 2 and multipliers (1, 0, 1, 0), the result is Thickness(2, 0,
            // 2, 0).
            return new Thickness(width * ScalingMask.Left, width * ScalingMask.Top,
               width * ScalingMask.Right, width * ScalingMask.Bottom);
        }
    }

    /// <summary>
    /// Returns the value of <see cref="Metrics.LayoutSpacingKey"/>.
    /// </summary>
    public sealed class LayoutSpacingExtension
       : DynamicResourceExtension
    {
        public LayoutSpacingExtension()
            : base(Metrics.LayoutSpacingKey)
        { }
    }

    public sealed class LayoutThicknessExtension
        : MarkupExtension
    {
        /// <summary>
        /// The default gives every edge half the layout spacing.
        /// </summary>
        public LayoutThicknessExtension()
            : this(LayoutEdge.Half)
        { }

        public LayoutThicknessExtension(LayoutEdge layoutEdge)
        {
            Left = layoutEdge;
            Top = layoutEdge;
            Right = layoutEdge;
            Bottom = layoutEdge;
        }

        public LayoutEdge Left { get; set; }

        public LayoutEdge Top { get; set; }

        public LayoutEdge Right { get; set; }

        public LayoutEdge Bottom { get; set; }

        public bool Invert { get; set; }

        public sealed override object ProvideValue(IServiceProvider serviceProvider)
        {
            var targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            var targetElement = targetProvider.TargetObject as FrameworkElement;

            var layoutSpacing = targetElement != null
               ? (double)targetElement.FindResource(Metrics.LayoutSpacingKey)
               : (double)Application.Current.FindResource(Metrics.LayoutSpacingKey);

            // Half maps to spacing × 0.5 and Full to the whole spacing. Any other LayoutEdge value
            // returns 0 straight away, so Invert never applies to it.
            double convertEdgeToMargin(LayoutEdge edge)
            {
                double result;
                switch (edge)
                {
                    case LayoutEdge.Half:
                        result = layoutSpacing * 0.5;
                        break;
                    case LayoutEdge.Full:
                        result = layoutSpacing;
                        break;
                    default:
                        return 0;
                }

                // Invert negates the margin. With spacing 8, Left = Full and Top = Half, the
                // result is left -8 and top -4, which pulls content outward.
                if (Invert)
                    return -result;
                else
                    return result;
            }

            return new Thickness(
               convertEdgeToMargin(Left),
               convertEdgeToMargin(Top),
               convertEdgeToMargin(Right),
               convertEdgeToMargin(Bottom));
        }
    }
}
