/*
 * Builds a tools icon from two nested geometry parts, a wrench and a screwdriver. The outer
 * attribute lists the part types, and each part carries its own path data. The Part index on each
 * part, 0 for the wrench and 1 for the screwdriver, sets it apart from the other part.
 */
using System.Windows;
using System.Windows.Markup;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

namespace BriroZo.Wpf.VectorMasks
{
   /// <summary>
   /// The part types are passed to the attribute as types rather than as path strings, so the outer
   /// class has no path data of its own.
   /// </summary>
   [GeometrySource(typeof(Wrench), typeof(Screwdriver))]
   public sealed class Tools : GeometryMarkup<Tools>
   {
      public Tools()
      {
      }

      /// <summary>
      /// The first subpath is a small closed curve of four Bézier segments. It lies inside the
      /// larger handle figure, and the nonzero fill rule with the drawing direction decides whether
      /// it shows as a hole.
      /// </summary>
      [Part(0)]
      [GeometrySource("F1 M 101.064,105.474 C 98.761,105.474 96.883,103.609 96.883,101.306 C 96.883,99.002 98.747,97.138 101.064,97.138 C 103.382,97.138 105.246,99.002 105.246,101.306 C 105.246,103.609 103.368,105.474 101.064,105.474 Z M 108.721,94.705 L 59.155,48.241 C 56.892,45.977 58.319,42.318 58.558,39.135 C 59.024,33.103 56.947,26.911 52.339,22.290 C 46.360,16.311 37.691,14.567 30.128,17.177 L 43.790,30.839 C 44.097,36.166 35.867,44.409 30.540,44.103 L 16.878,30.440 C 14.281,37.964 15.972,46.646 21.991,52.652 C 26.186,56.846 31.672,58.937 37.172,58.937 C 38.690,58.937 44.715,57.213 48.750,61.248 L 94.393,109.034 C 98.348,112.989 104.766,112.989 108.721,109.034 C 112.676,105.079 112.676,98.660 108.721,94.705 Z")]
		public sealed class Wrench : GeometryMarkup<Wrench>
		{
			public Wrench()
			{
			}
		}

      /// <summary>
      /// Part 1 is made of straight segments for the tip and shaft and a rounded handle end, in two
      /// closed figures.
      /// </summary>
      [Part(1)]
      [GeometrySource("F1 M 92.412,42.387 L 105.269,35.740 L 112.000,22.727 L 105.725,16.452 L 92.718,23.189 L 86.059,36.034 L 70.189,51.922 L 76.095,57.871 L 92.412,42.387 Z M 18.634,97.099 C 15.122,100.611 15.122,106.299 18.634,109.812 C 20.390,111.568 22.692,112.443 24.994,112.443 C 27.296,112.443 29.597,111.568 31.353,109.812 L 60.572,80.358 L 48.302,67.431 L 18.634,97.099 Z")]
      public sealed class Screwdriver : GeometryMarkup<Screwdriver>
      {
         public Screwdriver()
         {
         }
      }
   }
}
