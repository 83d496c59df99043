/*
 * Defines checked and unchecked checkbox masks. Checked is a composite whose GeometrySource names
 * its nested Border and Checkmark parts in Part index order, while Unchecked is a single path.
 * Neither carries a Set attribute.
 */
using System.Windows;
using System.Windows.Controls;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;


namespace BriroZo.Wpf.VectorMasks;


public static class Checkbox
{
    [GeometrySource( typeof( Border ), typeof( Checkmark ) )]
    public sealed class Checked : GeometryMarkup< Checked >
    {
        /// <summary>
        /// A rounded square (24..104) with a gap at the upper right. The inner edge stops at
        /// (95.143,38.626) and the outer edge resumes at (104,57.313), leaving room for the
        /// checkmark to cross the frame.
        /// </summary>
        [GeometryMarkupBase.Part( 0 )]
        [GeometrySource( "F1 M 95.143,66.170 L 95.143,92.800 C 95.143,94.101 94.088,95.156 92.788,95.156 L 35.212,95.156 C 33.912,95.156 32.857,94.101 32.857,92.800 L 32.857,35.212 C 32.857,33.912 33.912,32.857 35.212,32.857 L 92.788,32.857 C 94.088,32.857 95.143,33.912 95.143,35.212 L 95.143,38.626 L 103.903,29.959 C 103.365,26.581 100.451,24.000 96.920,24.000 L 31.080,24.000 C 27.167,24.000 24.000,27.167 24.000,31.080 L 24.000,96.920 C 24.000,100.833 27.167,104.000 31.080,104.000 L 96.920,104.000 C 100.833,104.000 104.000,100.833 104.000,96.920 L 104.000,57.313 L 95.143,66.170 Z" )]
        public sealed class Border : GeometryMarkup< Border >
        {
        }


        /// <summary>
        /// A tick with its vertex at (63.828,92). Its long stroke reaches about x 118, beyond the
        /// 112 limit most other masks keep.
        /// </summary>
        [GeometryMarkupBase.Part( 1 )]
        [GeometrySource( "F1 M 63.828,92.000 C 63.061,92.000 62.292,91.707 61.707,91.121 L 38.535,67.949 C 37.363,66.778 37.363,64.878 38.535,63.707 L 43.828,57.950 C 44.414,57.364 45.182,57.071 45.949,57.071 C 46.717,57.071 47.485,57.364 48.070,57.950 L 63.828,73.828 L 107.586,30.535 C 108.171,29.949 108.939,29.656 109.707,29.656 C 110.475,29.656 111.243,29.949 111.828,30.535 L 117.121,35.707 C 118.293,36.878 118.293,38.778 117.121,39.949 L 65.949,91.121 C 65.364,91.707 64.596,92.000 63.828,92.000 Z" )]
        public sealed class Checkmark : GeometryMarkup< Checkmark >
        {
        }
    }


    /// <summary>
    /// Outer and inner rounded squares with no F prefix, so even-odd fill leaves only the frame
    /// between them.
    /// </summary>
    [GeometrySource( "F1 M 104.000,36.604 L 104.000,31.080 C 104.000,27.167 100.833,24.000 96.920,24.000 L 31.080,24.000 C 27.167,24.000 24.000,27.167 24.000,31.080 L 24.000,96.920 C 24.000,100.833 27.167,104.000 31.080,104.000 L 96.920,104.000 C 100.833,104.000 104.000,100.833 104.000,96.920 L 104.000,32.522 M 95.143,46.344 L 95.143,92.801 C 95.143,94.101 94.088,95.156 92.788,95.156 L 35.212,95.156 C 33.912,95.156 32.857,94.101 32.857,92.801 L 32.857,35.212 C 32.857,33.912 33.912,32.857 35.212,32.857 L 92.788,32.857 C 94.088,32.857 95.143,33.912 95.143,35.212 L 95.143,46.344" )]
    public sealed class Unchecked : GeometryMarkup< Unchecked >
    {
    }
}
