using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Layout;
using System.Windows;

namespace TorraRa.Wpf.MarkupExtensions;

public class EditorMargins : SelfBinding
{
    public EditorMargins() : this(1) { }
    public EditorMargins(double scale) : this(scale, scale, scale, scale) { }
    public EditorMargins(double leftRight, double topBottom) : this(leftRight, topBottom, leftRight, topBottom) { }
    public EditorMargins(double left, double top, double right, double bottom) : base(StandardMargins.WidthProperty)
    {
        // Horizontal edges scale by 8 and vertical by 6; the default scale of 1 gives 8,6,8,6 and
        // a scale of 2 gives 16,12,16,12.
        EdgeScalingMask = new Thickness(left * 8, top * 6, right * 8, bottom * 6);

        //Converts the overall application margin width (which is determined by the monitor DPI) 
        //to thickness which maintains the same aspect ratio as the mask. 
        //The mask thickness has to be fairly extreme because of the weirdness of an editor content area. 
        //Doesn't use a multibinding converter because this is used on an Ancestor binding. 
        //The multibinding would have had to use element name, which seems more brittle than manual construction.
        Converter = new DoubleToThicknessConverter(EdgeScalingMask, 0.5);
    }

    public Thickness EdgeScalingMask { get; }
}
