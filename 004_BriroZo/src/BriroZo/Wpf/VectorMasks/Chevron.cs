/*
 * Four chevron masks, registered as the Chevron set with ordinals 0 to 3.
 */
using System.Windows;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;


namespace BriroZo.Wpf.VectorMasks;


public static class Chevron
{
    /// <summary>
    /// Each path starts with zero-area figures at (128,128) and (0,0). These add no fill but place
    /// points at both corners of the 128 box. The chevron itself is a V about 10 units thick; this
    /// one points left, with its tip at (40,64).
    /// </summary>
    [GeometryMarkupBase.Set( typeof( Chevron ), 0 )]
    [GeometrySource( "F1 M128,128z M0,0z M76,28L76,28 86,38 60,64 86,90 76,100 40,64 76,28z" )]
    public sealed class Left : GeometryMarkup< Left >
    {
    }


    [GeometryMarkupBase.Set( typeof( Chevron ), 1 )]
    [GeometrySource( "F1 M128,128z M0,0z M64,40L64,40 28,76 38,86 64,60 90,86 100,76 64,40z" )]
    public sealed class Up : GeometryMarkup< Up >
    {
    }


    [GeometryMarkupBase.Set( typeof( Chevron ), 2 )]
    [GeometrySource( "F1 M128,128z M0,0z M42,38L42,38 52,28 88,64 52,100 42,90 68,64 42,38z" )]
    public sealed class Right : GeometryMarkup< Right >
    {
    }


    [GeometryMarkupBase.Set( typeof( Chevron ), 3 )]
    [GeometrySource( "F1 M128,128z M0,0z M64,88L64,88 100,52 90,42 64,68 38,42 28,52 64,88z" )]
    public sealed class Down : GeometryMarkup< Down >
    {
    }
}
