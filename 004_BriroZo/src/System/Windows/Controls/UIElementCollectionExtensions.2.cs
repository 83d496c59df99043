/*
 * Adds several elements in order, or removes every element from an index to the end.
 */
using System.Diagnostics;

namespace System.Windows.Controls
{
	public static class UIElementCollectionExtensions
	{
		[DebuggerHidden]
		public static void AddMany(this UIElementCollection target, params UIElement[] uiElements) => target.AddMany(uiElements.AsEnumerable());

		[DebuggerHidden]
		public static void AddMany(this UIElementCollection target, IEnumerable<UIElement> uiElements) => uiElements.ForEach(uiElement => target.Add(uiElement));

		public static void RemoveToEnd(this UIElementCollection target, int index)
		{
			// With Count 5 and index 2, three elements are removed. An index at or beyond Count
			// throws, even when there would be nothing to remove.
			var count = target.Count - index;

			if (count <= 0)
				throw new IndexOutOfRangeException("index");

			target.RemoveRange(index, count);
		}
	}
}
