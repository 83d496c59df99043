/*
 * Single shared placeholder instances, created once, so every user gets the same object with the
 * labels "No Selection", "No Items", "Empty" and "None".
 */
using BriroZo.Wpf.Placeholders;

namespace BriroZo.Wpf
{
	public static class Globals
	{
		public static NoSelectionPlaceholder NoSelectionPlaceholder { get; } = new NoSelectionPlaceholder("No Selection");
		public static NoItemsPlaceholder NoItemsPlaceholder { get; } = new NoItemsPlaceholder("No Items");
		public static EmptyPlaceholder EmptyPlaceholder { get; } = new EmptyPlaceholder("Empty");
		public static NullPlaceholder NullPlaceholder { get; } = new NullPlaceholder("None");
	}
}
