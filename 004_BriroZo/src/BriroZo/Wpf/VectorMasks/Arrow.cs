/*
 * Groups arrow masks into nested static classes. Each shape is a GeometryMarkup subclass whose
 * GeometrySource holds WPF path markup in a 128-unit box, with content mostly between 16 and 112.
 * Each shape is registered through GeometryMarkupBase.Set with its containing class and an
 * ordinal. The Limit shapes instead list two nested part types in GeometrySource, and each part
 * carries its own path and GeometryMarkupBase.Part index.
 */
using System.Windows;
using System.Windows.Controls;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;


namespace BriroZo.Wpf.VectorMasks;


public static class Arrow
{
    /// <summary>
    /// A thin arrow with its tip at (16,64) and a 16-unit shaft (y 56..72) running to x 112. Right
    /// reuses these points with x replaced by 128 − x, so (52,28) becomes (76,28).
    /// </summary>
    [GeometryMarkupBase.Set( typeof( Arrow ), 0 )]
    [GeometrySource( "F1 M 16.000,64.000 L 52.000,28.000 L 62.000,38.000 L 44.000,56.000 L 112.000,56.000 L 112.000,72.000 L 44.000,72.000 L 62.000,90.000 L 52.000,100.000 L 16.000,64.000 Z" )]
    public sealed class Left : GeometryMarkup< Left >
    {
    }


    /// <summary>
    /// Uses Left's points with x and y swapped, so Left's (52,28) appears here as (28,52).
    /// </summary>
    [GeometryMarkupBase.Set( typeof( Arrow ), 1 )]
    [GeometrySource( "F1 M 64.000,16.000 L 100.000,52.000 L 90.000,62.000 L 72.000,44.000 L 72.000,112.000 L 56.000,112.000 L 56.000,44.000 L 38.000,62.000 L 28.000,52.000 L 64.000,16.000 Z" )]
    public sealed class Up : GeometryMarkup< Up >
    {
    }


    [GeometryMarkupBase.Set( typeof( Arrow ), 2 )]
    [GeometrySource( "F1 M 112.000,64.000 L 76.000,100.000 L 66.000,90.000 L 84.000,72.000 L 16.000,72.000 L 16.000,56.000 L 84.000,56.000 L 66.000,38.000 L 76.000,28.000 L 112.000,64.000 Z" )]
    public sealed class Right : GeometryMarkup< Right >
    {
    }


    /// <summary>
    /// Uses Up's points with y replaced by 128 − y, moving the tip from (64,16) to (64,112).
    /// </summary>
    [GeometryMarkupBase.Set( typeof( Arrow ), 3 )]
    [GeometrySource( "F1 M 64.000,112.000 L 28.000,76.000 L 38.000,66.000 L 56.000,84.000 L 56.000,16.000 L 72.000,16.000 L 72.000,84.000 L 90.000,66.000 L 100.000,76.000 L 64.000,112.000 Z" )]
    public sealed class Down : GeometryMarkup< Down >
    {
    }


    /// <summary>
    /// Keeps Left's head, but the shaft runs to x 104 and then turns down into a 16-unit leg (x
    /// 88..104) that ends at y 96.
    /// </summary>
    [GeometryMarkupBase.Set( typeof( Arrow ), 4 )]
    [GeometrySource( "F1 M 16.000,64.000 L 52.000,28.000 L 62.000,38.000 L 44.000,56.000 L 104.000,56.000 L 104.000,96.000 L 88.000,96.000 L 88.000,72.000 L 44.000,72.000 L 62.000,90.000 L 52.000,100.000 L 16.000,64.000 Z" )]
    public sealed class Promote : GeometryMarkup< Promote >
    {
    }


    /// <summary>
    /// Keeps Right's head, but the shaft starts at x 24 and rises through a 16-unit leg (x 24..40)
    /// that ends at y 32.
    /// </summary>
    [GeometryMarkupBase.Set( typeof( Arrow ), 5 )]
    [GeometrySource( "F1 M 112.000,64.000 L 76.000,100.000 L 66.000,90.000 L 84.000,72.000 L 24.000,72.000 L 24.000,32.000 L 40.000,32.000 L 40.000,56.000 L 84.000,56.000 L 66.000,38.000 L 76.000,28.000 L 112.000,64.000 Z" )]
    public sealed class Demote : GeometryMarkup< Demote >
    {
    }


    /// <summary>
    /// Heavier arrows with a 32-unit shaft (y 48..80 for Left) and a head drawn as a plain
    /// triangle. They are registered under Arrow.Bold with ordinals 0 to 3, separate from Arrow's
    /// own 0 to 5.
    /// </summary>
    public static class Bold
    {
        [GeometryMarkupBase.Set( typeof( Arrow.Bold ), 0 )]
        [GeometrySource( "F1 M 16.000,64.000 L 60.000,24.000 L 60.000,48.000 L 112.000,48.000 L 112.000,80.000 L 60.000,80.000 L 60.000,104.000 L 16.000,64.000 Z" )]
        public sealed class Left : GeometryMarkup< Left >
        {
        }


        [GeometryMarkupBase.Set( typeof( Arrow.Bold ), 1 )]
        [GeometrySource( "F1 M 64.000,16.000 L 104.000,60.000 L 80.000,60.000 L 80.000,112.000 L 48.000,112.000 L 48.000,62.000 L 24.000,62.000 L 64.000,16.000 Z" )]
        public sealed class Up : GeometryMarkup< Up >
        {
        }


        [GeometryMarkupBase.Set( typeof( Arrow.Bold ), 2 )]
        [GeometrySource( "F1 M 112.000,64.000 L 68.000,104.000 L 68.000,80.000 L 16.000,80.000 L 16.000,48.000 L 68.000,48.000 L 68.000,24.000 L 112.000,64.000 Z" )]
        public sealed class Right : GeometryMarkup< Right >
        {
        }


        [GeometryMarkupBase.Set( typeof( Arrow.Bold ), 3 )]
        [GeometrySource( "F1 M 64.000,112.000 L 24.000,68.000 L 48.000,68.000 L 48.000,16.000 L 80.000,16.000 L 80.000,68.000 L 104.000,68.000 L 64.000,112.000 Z" )]
        public sealed class Down : GeometryMarkup< Down >
        {
        }
    }


    /// <summary>
    /// Each direction is a composite whose GeometrySource lists its Arrow and Bar parts in the same
    /// order as their Part indices, 0 then 1.
    /// </summary>
    public static class Limit
    {
        /// <summary>
        /// The set type is written with its full namespace because, inside Left, the name Arrow
        /// would bind to the nested Left.Arrow part rather than the outer static class.
        /// </summary>
        [GeometryMarkupBase.Set( typeof( BriroZo.Wpf.VectorMasks.Arrow.Limit ), 0 )]
        [GeometrySource( typeof( Left.Arrow ), typeof( Left.Bar ) )]
        public sealed class Left : GeometryMarkup< Left >
        {
            /// <summary>
            /// The tip reaches x 28, which is the inner edge of the Bar part (x 16..28), so the two
            /// parts meet without overlapping.
            /// </summary>
            [GeometryMarkupBase.Part( 0 )]
            [GeometrySource( "F1 M 28.000,64.000 L 72.000,24.000 L 72.000,48.000 L 112.000,48.000 L 112.000,80.000 L 72.000,80.000 L 72.000,104.000 L 28.000,64.000 Z" )]
            public sealed class Arrow : GeometryMarkup< Arrow >
            {
            }


            [GeometryMarkupBase.Part( 1 )]
            [GeometrySource( "F1 M 16.000,24.000 L 28.000,24.000 L 28.000,104.000 L 16.000,104.000 L 16.000,24.000 Z" )]
            public sealed class Bar : GeometryMarkup< Bar >
            {
            }
        }


        [GeometryMarkupBase.Set( typeof( BriroZo.Wpf.VectorMasks.Arrow.Limit ), 1 )]
        [GeometrySource( typeof( Up.Arrow ), typeof( Up.Bar ) )]
        public sealed class Up : GeometryMarkup< Up >
        {
            /// <summary>
            /// The tip at y 28 meets the bar's inner edge (bar y 16..28).
            /// </summary>
            [GeometryMarkupBase.Part( 0 )]
            [GeometrySource( "F1 M 64.000,28.000 L 104.000,72.000 L 80.000,72.000 L 80.000,112.000 L 48.000,112.000 L 48.000,74.000 L 24.000,74.000 L 64.000,28.000 Z" )]
            public sealed class Arrow : GeometryMarkup< Arrow >
            {
            }


            [GeometryMarkupBase.Part( 1 )]
            [GeometrySource( "F1 M 24.000,28.000 L 104.000,28.000 L 104.000,16.000 L 24.000,16.000 L 24.000,28.000 Z" )]
            public sealed class Bar : GeometryMarkup< Bar >
            {
            }
        }


        [GeometryMarkupBase.Set( typeof( BriroZo.Wpf.VectorMasks.Arrow.Limit ), 2 )]
        [GeometrySource( typeof( Right.Arrow ), typeof( Right.Bar ) )]
        public sealed class Right : GeometryMarkup< Right >
        {
            /// <summary>
            /// The tip at x 100 meets the bar's inner edge (bar x 100..112).
            /// </summary>
            [GeometryMarkupBase.Part( 0 )]
            [GeometrySource( "F1 M 100.000,64.000 L 56.000,104.000 L 56.000,80.000 L 16.000,80.000 L 16.000,48.000 L 56.000,48.000 L 56.000,24.000 L 100.000,64.000 Z" )]
            public sealed class Arrow : GeometryMarkup< Arrow >
            {
            }


            [GeometryMarkupBase.Part( 1 )]
            [GeometrySource( "F1 M 100.000,24.000 L 112.000,24.000 L 112.000,104.000 L 100.000,104.000 L 100.000,24.000 Z" )]
            public sealed class Bar : GeometryMarkup< Bar >
            {
            }
        }


        [GeometryMarkupBase.Set( typeof( BriroZo.Wpf.VectorMasks.Arrow.Limit ), 3 )]
        [GeometrySource( typeof( Down.Arrow ), typeof( Down.Bar ) )]
        public sealed class Down : GeometryMarkup< Down >
        {
            /// <summary>
            /// The tip at y 100 meets the bar's inner edge (bar y 100..112).
            /// </summary>
            [GeometryMarkupBase.Part( 0 )]
            [GeometrySource( "F1 M 64.000,100.000 L 24.000,56.000 L 48.000,56.000 L 48.000,16.000 L 80.000,16.000 L 80.000,56.000 L 104.000,56.000 L 64.000,100.000 Z" )]
            public sealed class Arrow : GeometryMarkup< Arrow >
            {
            }


            [GeometryMarkupBase.Part( 1 )]
            [GeometrySource( "F1 M 24.000,100.000 L 104.000,100.000 L 104.000,112.000 L 24.000,112.000 L 24.000,100.000 Z" )]
            public sealed class Bar : GeometryMarkup< Bar >
            {
            }
        }
    }


    /// <summary>
    /// Each shape is an arrow head plus a curved tail drawn with two cubic Béziers. Back's tail
    /// sweeps to (112,104), and Forward mirrors it so its tail ends at (16,104).
    /// </summary>
    public static class Navigation
    {
        [GeometryMarkupBase.Set( typeof( Arrow.Navigation ), 0 )]
        [GeometrySource( "F1 M 16.000,64.000 L 56.000,24.000 L 56.000,48.000 C 93.333,53.333 106.667,77.333 112.000,104.000 C 98.667,85.333 82.667,80.000 56.000,80.000 L 56.000,104.000 L 16.000,64.000 Z" )]
        public sealed class Back : GeometryMarkup< Back >
        {
        }


        [GeometryMarkupBase.Set( typeof( Arrow.Navigation ), 1 )]
        [GeometrySource( "F1 M 112.000,63.333 L 72.000,24.000 L 72.000,48.000 C 34.667,53.333 21.333,77.333 16.000,104.000 C 29.333,85.333 45.333,80.000 72.000,80.000 L 72.000,104.000 L 112.000,63.333 Z" )]
        public sealed class Forward : GeometryMarkup< Forward >
        {
        }
    }


    /// <summary>
    /// Left and Right hold path strings identical to Navigation.Back and Navigation.Forward. They
    /// are separate literals, so editing one pair leaves the other unchanged.
    /// </summary>
    public static class Rotation
    {
        [GeometryMarkupBase.Set( typeof( Arrow.Rotation ), 0 )]
        [GeometrySource( "F1 M 16.000,64.000 L 56.000,24.000 L 56.000,48.000 C 93.333,53.333 106.667,77.333 112.000,104.000 C 98.667,85.333 82.667,80.000 56.000,80.000 L 56.000,104.000 L 16.000,64.000 Z" )]
        public sealed class Left : GeometryMarkup< Left >
        {
        }


        [GeometryMarkupBase.Set( typeof( Arrow.Rotation ), 1 )]
        [GeometrySource( "F1 M 112.000,63.333 L 72.000,24.000 L 72.000,48.000 C 34.667,53.333 21.333,77.333 16.000,104.000 C 29.333,85.333 45.333,80.000 72.000,80.000 L 72.000,104.000 L 112.000,63.333 Z" )]
        public sealed class Right : GeometryMarkup< Right >
        {
        }
    }
}
