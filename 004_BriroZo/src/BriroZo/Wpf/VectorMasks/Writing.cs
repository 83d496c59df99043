/*
 * Builds a writing icon from a pencil part and a paper part. The outer GeometrySource lists both
 * nested types. Each nested type holds its own path data with the nonzero fill rule and is marked
 * with a Part index. Each type has only a public parameterless constructor, which XAML uses to
 * create it.
 */
using System.Windows;
using System.Windows.Markup;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

namespace BriroZo.Wpf.VectorMasks
{
   /// <summary>
   /// The listed parts match the Part indices below, with Pencil first and Paper second.
   /// </summary>
   [GeometrySource(typeof(Pencil), typeof(Paper))]
   public sealed class Writing : GeometryMarkup<Writing>
   {
      public Writing()
      {
      }

      /// <summary>
      /// The pencil is drawn as four closed figures: a cap at the top, a thin stroke across the
      /// body, a small tip triangle and the main body outline.
      /// </summary>
      [Part(0)]
      [GeometrySource("F1 M 107.562,33.668 L 95.920,22.024 C 94.206,20.312 91.171,20.562 89.152,22.581 L 82.741,28.991 L 100.596,46.844 L 107.004,40.435 C 109.024,38.416 109.273,35.379 107.562,33.668 Z M 80.901,38.304 C 80.220,37.621 79.113,37.621 78.433,38.304 L 42.623,74.111 C 41.941,74.793 41.941,75.899 42.623,76.581 C 43.304,77.263 44.411,77.263 45.092,76.581 L 80.901,40.773 C 81.583,40.091 81.583,38.985 80.901,38.304 Z M 49.552,91.023 L 38.561,80.034 L 35.613,89.289 L 40.297,93.974 L 49.552,91.023 Z M 79.765,31.965 L 97.620,49.820 L 55.044,92.395 C 54.849,92.590 54.307,93.133 53.546,93.327 C 53.458,93.369 53.368,93.405 53.279,93.433 L 31.059,100.515 C 30.437,100.711 29.812,100.584 29.407,100.178 C 29.000,99.772 28.875,99.148 29.069,98.526 L 36.150,76.307 C 36.181,76.216 36.217,76.128 36.257,76.041 C 36.452,75.280 36.993,74.739 37.190,74.542 L 79.765,31.965 Z")]
		public sealed class Pencil : GeometryMarkup<Pencil>
		{
			public Pencil()
			{
			}
		}

      /// <summary>
      /// Paper is a single bar with rounded ends. Each repeated L segment draws to the point it
      /// starts from, so it has zero length and adds nothing to the outline.
      /// </summary>
      [Part(1)]
      [GeometrySource("F1 M 24.071,104.309 L 103.929,104.309 C 106.053,104.309 107.775,106.031 107.775,108.154 L 107.775,108.154 C 107.775,110.278 106.053,112.000 103.929,112.000 L 24.071,112.000 C 21.947,112.000 20.225,110.278 20.225,108.154 L 20.225,108.154 C 20.225,106.031 21.947,104.309 24.071,104.309 Z")]
      public sealed class Paper : GeometryMarkup<Paper>
      {
         public Paper()
         {
         }
      }
   }
}
