/*
 * Three column-layout masks drawn with H and V commands inside the same 22..106 by 16..104 area.
 */
using System.Windows;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;


namespace BriroZo.Wpf.VectorMasks;


public static class ColumnLayout
{
    [GeometrySource( "F1 M 22,16 H 106 V 104 H 22 Z" )]
    public class Single : GeometryMarkup< Single >
    {
    }


    /// <summary>
    /// Two 38-wide columns with an 8-unit gap at x 60..68. Triple uses widths 22, 24 and 22 with
    /// the same gap.
    /// </summary>
    [GeometrySource( "F1 M 22,16 H 60 V 104 H 22 Z M 68,16 H 106 V 104 H 68 Z" )]
    public class Double : GeometryMarkup< Double >
    {
    }


    [GeometrySource( "F1 M 22,16 H 44 V 104 H 22 Z M 52,16 H 76 V 104 H 52 Z M 84,16 H 106 V 104 H 84 Z" )]
    public class Triple : GeometryMarkup< Triple >
    {
    }
}
