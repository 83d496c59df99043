/*
 * Two crop masks: Area is a single path, and Tool is a composite of two nested parts listed in
 * GeometrySource in Part index order.
 */
using System.Windows;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;


namespace BriroZo.Wpf.VectorMasks;


public static class Crop
{
    /// <summary>
    /// Four L-shaped corners, each 12 units thick with 32-unit arms and an outer corner rounded by
    /// a cubic curve of about 10.667 radius. For example, the top-right corner spans x 80..112 and
    /// y 16..48.
    /// </summary>
    [GeometrySource( "F1 M 101.333,16.000 L 80.000,16.000 L 80.000,28.000 L 100.000,28.000 L 100.000,48.000 L 112.000,48.000 L 112.000,26.667 C 112.000,20.800 107.200,16.000 101.333,16.000 Z M 100.000,100.000 L 80.000,100.000 L 80.000,112.000 L 101.333,112.000 C 107.200,112.000 112.000,107.200 112.000,101.333 L 112.000,80.000 L 100.000,80.000 L 100.000,100.000 Z M 28.000,80.000 L 16.000,80.000 L 16.000,101.333 C 16.000,107.200 20.800,112.000 26.667,112.000 L 48.000,112.000 L 48.000,100.000 L 28.000,100.000 L 28.000,80.000 Z M 16.000,26.667 L 16.000,48.000 L 28.000,48.000 L 28.000,28.000 L 48.000,28.000 L 48.000,16.000 L 26.667,16.000 C 20.800,16.000 16.000,20.800 16.000,26.667 Z" )]
    public sealed class Area : GeometryMarkup< Area >
    {
    }


    [GeometrySource( typeof( FrontBracket ), typeof( BackBracket ) )]
    public sealed class Tool : GeometryMarkup< Tool >
    {
        /// <summary>
        /// An L shape running from (32.316,16) down to y 95.684 and then right to x 112.
        /// </summary>
        [GeometryMarkupBase.Part( 0 )]
        [GeometrySource( "F1 M 109.993,84.354 L 95.684,84.354 L 84.354,84.354 L 43.646,84.354 L 43.646,43.646 L 43.646,32.316 L 43.646,18.007 C 43.646,16.898 42.747,16.000 41.639,16.000 L 34.323,16.000 C 33.215,16.000 32.316,16.898 32.316,18.007 L 32.316,32.316 L 32.316,43.646 L 32.316,93.677 C 32.316,94.785 33.215,95.684 34.323,95.684 L 84.354,95.684 L 95.684,95.684 L 109.993,95.684 C 111.102,95.684 112.000,94.785 112.000,93.677 L 112.000,86.361 C 112.000,85.253 111.102,84.354 109.993,84.354 Z" )]
        public sealed class FrontBracket : GeometryMarkup< FrontBracket >
        {
        }


        /// <summary>
        /// Split into three subpaths so it stops short wherever the front bracket crosses it. The
        /// left stub ends at x 29.808, before the front bracket's edge at 32.316, and the L resumes
        /// at x 46.154, after 43.646, leaving gaps of about 2.5 units. The bottom stub likewise
        /// starts at y 98.192, below the front bracket's edge at 95.684.
        /// </summary>
        [GeometryMarkupBase.Part( 1 )]
        [GeometrySource( "F1 M 29.808,32.316 L 18.007,32.316 C 16.898,32.316 16.000,33.215 16.000,34.323 L 16.000,41.639 C 16.000,42.747 16.898,43.646 18.007,43.646 L 29.808,43.646 L 29.808,32.316 L 29.808,32.316 Z M 95.684,81.846 L 95.684,34.323 C 95.684,33.215 94.785,32.316 93.677,32.316 L 46.154,32.316 L 46.154,43.646 L 84.354,43.646 L 84.354,81.846 L 95.684,81.846 Z M 93.677,112.000 C 94.785,112.000 95.684,111.102 95.684,109.993 L 95.684,98.192 L 84.354,98.192 L 84.354,109.993 C 84.354,111.102 85.253,112.000 86.361,112.000 L 93.677,112.000 L 93.677,112.000 Z" )]
        public sealed class BackBracket : GeometryMarkup< BackBracket >
        {
        }
    }
}
