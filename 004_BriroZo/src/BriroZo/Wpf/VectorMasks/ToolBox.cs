/*
 * Describes a toolbox icon as a single geometry in WPF path markup syntax. There are no nested
 * parts, so the one GeometrySource attribute holds all of the shape.
 */
using System.Windows;
using System.Windows.Markup;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

namespace BriroZo.Wpf.VectorMasks
{
	/// <summary>
	/// Several closed subpaths, each starting with M and ending with Z, form one geometry. F1 fills
	/// it with the nonzero rule, so overlapping subpaths fill or leave holes according to their
	/// drawing direction.
	/// </summary>
	[GeometrySource("F1 M 81.989,66.990 C 81.989,70.307 79.298,72.985 75.995,72.985 L 51.992,72.985 C 48.675,72.985 45.998,70.294 45.998,66.990 L 45.998,60.996 L 16.000,60.996 L 16.000,97.001 C 16.000,100.318 18.691,102.995 21.994,102.995 L 105.992,102.995 C 109.309,102.995 111.987,100.305 111.987,97.001 L 111.987,60.996 L 81.989,60.996 L 81.989,66.990 L 81.989,66.990 Z M 51.406,60.996 L 76.621,60.996 L 76.621,68.043 L 51.406,68.043 L 51.406,60.996 Z M 75.982,36.993 L 51.978,36.993 L 51.978,30.999 L 75.982,30.999 L 75.982,36.993 Z M 105.993,36.993 L 81.989,36.993 L 81.989,30.999 C 81.989,27.682 79.298,25.005 75.995,25.005 L 51.992,25.005 C 48.675,25.005 45.998,27.695 45.998,30.999 L 45.998,36.993 L 21.994,36.993 C 18.677,36.993 16.000,39.684 16.000,42.987 L 16.000,54.989 L 112.000,54.989 L 112.000,42.987 C 111.987,39.684 109.296,36.993 105.993,36.993 Z")]
   public sealed class ToolBox : GeometryMarkup<ToolBox>
   {
      public ToolBox()
      {
      }
   }
}
