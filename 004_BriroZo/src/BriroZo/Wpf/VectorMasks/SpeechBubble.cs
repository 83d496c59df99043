/*
 * Declares a speech bubble icon as a composite geometry. The outer GeometrySource attribute names
 * the two nested part types. Each part holds its own path data in WPF path markup syntax, and Part
 * gives it an index of 0 or 1.
 */
using System.Windows;
using System.Windows.Markup;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

namespace BriroZo.Wpf.VectorMasks
{
   [GeometrySource(typeof(Outline), typeof(Text))]
   public sealed class SpeechBubble : GeometryMarkup<SpeechBubble>
   {
      /// <summary>
      /// XAML can create the type only through a public parameterless constructor.
      /// </summary>
      public SpeechBubble()
      {
      }

      /// <summary>
      /// F1 selects the nonzero fill rule. The data holds two closed figures, and the direction
      /// each is drawn in decides how they combine.
      /// </summary>
      [Part(0)]
      [GeometrySource("F1 M 98.165,87.925 L 28.730,87.925 C 26.798,87.925 25.218,86.344 25.218,84.412 L 25.218,33.121 C 25.218,31.189 26.798,29.608 28.730,29.608 L 98.165,29.608 C 100.096,29.608 101.677,31.189 101.677,33.121 L 101.677,84.412 C 101.677,86.344 100.096,87.925 98.165,87.925 Z M 101.997,20.279 L 25.644,20.279 C 20.395,20.279 16.100,24.574 16.100,29.823 L 16.100,115.721 L 35.188,96.632 L 101.997,96.632 C 107.247,96.632 111.542,92.338 111.542,87.088 L 111.542,29.823 C 111.542,24.574 107.247,20.279 101.997,20.279 Z")]
		public sealed class Outline : GeometryMarkup<Outline>
		{
			public Outline()
			{
			}
		}

      [Part(1)]
      [GeometrySource("F1 M 92.453,48.912 L 35.188,48.912 L 35.188,39.368 L 92.453,39.368 L 92.453,48.912 Z M 73.365,79.950 L 35.188,79.950 L 35.188,70.406 L 73.365,70.406 L 73.365,79.950 Z M 35.188,54.887 L 92.453,54.887 L 92.453,64.431 L 35.188,64.431 L 35.188,54.887 Z")]
      public sealed class Text : GeometryMarkup<Text>
      {
         public Text()
         {
         }
      }
   }
}
