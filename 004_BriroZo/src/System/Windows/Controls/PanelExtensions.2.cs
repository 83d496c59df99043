/*
 * Reorders a panel's children by Panel.ZIndex. It assumes the indexes run 0 to Count-1 with each
 * used once, and DefragZIndex sets up that numbering. The one-step moves swap a child with its
 * neighbour, while BringChildToFront and SendChildToBack shift the others to close the gap. The
 * Can… checks also validate the arguments, so each move method validates through them.
 */
using static System.Windows.Controls.Panel;

namespace System.Windows.Controls
{
	public static class PanelExtensions
	{
		/// <summary>
		/// Only a direct visual child of the panel is accepted; null or any other element throws.
		/// </summary>
		private static void ValidateArgs(Panel panel, UIElement uiElement)
		{
			if (panel == null)
				throw new ArgumentNullException(nameof(panel));

			if (uiElement == null)
				throw new ArgumentNullException(nameof(uiElement));

			if (Media.VisualTreeHelper.GetParent(uiElement) != panel)
			{
				var message = string.Format("{0} is not a child of {1}", nameof(uiElement), nameof(panel));

				throw new InvalidOperationException(message);
			}
		}

		public static bool CanMoveChildForward(this Panel panel, UIElement uiElement)
		{
			ValidateArgs(panel, uiElement);

			var currentZIndex   = GetZIndex(uiElement);
			// Under the 0 to Count-1 scheme, the top index is Count-1, so 3 children give 2.
			var highestZIndex   = panel.Children.Count - 1;
			var canMoveForward = currentZIndex < highestZIndex;

			return canMoveForward;
		}

		public static bool CanSendChildBackwards(this Panel panel, UIElement uiElement)
		{
			ValidateArgs(panel, uiElement);

			var currentZIndex   = GetZIndex(uiElement);
			var lowestZIndex    = 0;
			var canMoveBackward = currentZIndex > lowestZIndex;

			return canMoveBackward;
		}

		/// <returns>New ZIndex</returns>
		public static int MoveChildForward(this Panel panel, UIElement uiElement)
		{
			// The index is read before validation; validation happens in the CanMoveChildForward
			// check that follows.
			var currentZIndex = GetZIndex(uiElement);

			if (!CanMoveChildForward(panel, uiElement))
				return currentZIndex;

			var newZIndex = currentZIndex + 1;

			// This is a swap: an element at 1 with its neighbour at 2 ends at 2, and the neighbour
			// moves to 1.
			var uiElementAtPosition = panel.Children
				.OfType<UIElement>()
				.First(child => GetZIndex(child) == newZIndex); // Throws if no child has the new Z-Index

			SetZIndex(uiElement,        newZIndex);
			SetZIndex(uiElementAtPosition, currentZIndex);

			return newZIndex;
		}

		/// <returns>New ZIndex</returns>
		public static int SendChildBackwards(this Panel panel, UIElement uiElement)
		{
			var currentZIndex = GetZIndex(uiElement);

			if (!CanSendChildBackwards(panel, uiElement))
				return currentZIndex;

			var newZIndex = currentZIndex - 1;

			var uiElementAtPosition = panel.Children
				.OfType<UIElement>()
				.First(child => GetZIndex(child) == newZIndex); // Throws if no child has the new Z-Index

			SetZIndex(uiElement,        newZIndex);
			SetZIndex(uiElementAtPosition, currentZIndex);

			return newZIndex;
		}

		/// <returns>New ZIndex</returns>
		public static int BringChildToFront(this Panel panel, UIElement uiElement)
		{
			var oldZIndex = GetZIndex(uiElement);

			if (!CanMoveChildForward(panel, uiElement))
				return oldZIndex;

			var highestZIndex = panel.Children.Count - 1;

			// Every child above the old index moves down one. With indexes 0,1,2,3 and the element
			// at 1, the children at 2 and 3 become 1 and 2, and the element becomes 3.
			foreach (UIElement child in panel.Children)
			{
				var zIndex = GetZIndex(child);

				if (zIndex > oldZIndex)
					SetZIndex(child, zIndex - 1);
			}

			SetZIndex(uiElement, highestZIndex);

			return highestZIndex;
		}

		/// <returns>New ZIndex</returns>
		public static int SendChildToBack(this Panel panel, UIElement uiElement)
		{
			var oldZIndex = GetZIndex(uiElement);

			if (!CanSendChildBackwards(panel, uiElement))
				return oldZIndex;

			var lowestZIndex = 0;

			// This mirrors BringChildToFront: every child below the old index moves up one, and
			// the element takes 0.
			foreach (UIElement child in panel.Children)
			{
				var zIndex = GetZIndex(child);

				if (zIndex < oldZIndex)
					SetZIndex(child, zIndex + 1);
			}

			SetZIndex(uiElement, lowestZIndex);

			return lowestZIndex;
		}

		public static void DefragZIndex(this Panel panel)
		{
			// OrderBy is stable, so ties keep their Children order; indexes 5, 5, 9 become 0, 1,
			// 2.
			var orderedChildren = panel.Children.OfType<UIElement>().OrderBy(child => GetZIndex(child)).ToList();

			var i = 0;

			foreach (var child in orderedChildren)
				SetZIndex(child, i++);
		}
	}
}
