namespace System.Windows;

using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.AttachedBehaviors;

using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Use;

public static class UIElementExtensions
{
	public static void Arrange(this UIElement uiElement, Point position, bool ignoreMargins = false) =>
		Arrange(uiElement, position.X, position.Y, ignoreMargins);

	public static void Arrange(this UIElement uiElement, double x, double y, bool ignoreMargins = false)
	{
		// IAlignable is tested first, so an element that is both IAlignable and a FrameworkElement
		// uses its own Alignment.
		Alignment alignment = uiElement switch
		{
			IAlignable alignableElement => alignableElement.Alignment,
			FrameworkElement frameworkElement => frameworkElement.GetAlignment(),
			_ => Alignment.Center
		};
		Arrange(uiElement, x, y, alignment, ignoreMargins);
	}

	public static void Arrange(this UIElement uiElement, Point position, Alignment pointAlignment, bool ignoreMargins = false) =>
		Arrange(uiElement, position.X, position.Y, pointAlignment, ignoreMargins);

	public static void Arrange(this UIElement uiElement, double x, double y, Alignment pointAlignment, bool ignoreMargins = false)
	{
		FrameworkElement? fe = uiElement as FrameworkElement;
		Size size = ignoreMargins && fe != null
			? uiElement.GetDesiredSizeWithoutMargins()
			: uiElement.DesiredSize;

		// The alignment names the side of the point where the element sits. For example, with
		// TopLeft the point becomes the element's bottom-right corner: a 100×40 element at
		// (200,100) is arranged at (100,60).
		double left = x - size.Width;
		double hCenter = x - size.Width / 2;
		double right = x;
		double top = y - size.Height;
		double vCenter = y - size.Height / 2;
		double bottom = y;
		Point arrangePosition = pointAlignment switch
		{
			Alignment.TopLeft => new Point(left, top),
			Alignment.Top => new Point(hCenter, top),
			Alignment.TopRight => new Point(right, top),
			Alignment.Left => new Point(left, vCenter),
			Alignment.Center => new Point(hCenter, vCenter),
			Alignment.Right => new Point(right, vCenter),
			Alignment.BottomLeft => new Point(left, bottom),
			Alignment.Bottom => new Point(hCenter, bottom),
			Alignment.BottomRight => new Point(right, bottom),
			_ => throw new ArgumentException(nameof(pointAlignment))
		};

		// The arrange rect includes the margin. Moving back by the left and top margin puts the
		// visible content, not the margin edge, at the computed position.
		if (ignoreMargins && fe is not null)
		{
			arrangePosition -= new Vector(fe.Margin.Left, fe.Margin.Top);
		}

		// The rect always uses the full DesiredSize; only the alignment offset used the reduced
		// size. DesiredSize is 0×0 until Measure has run.
		Rect finalRect = new(arrangePosition, uiElement.DesiredSize);
		uiElement.Arrange(finalRect);
	}

	/// <summary>   Translates the vector into one relative to another element. </summary>
	/// <param name="uiElement">    The UIElement to act on. </param>
	/// <param name="vector">       The vector to translate. </param>
	/// <param name="relativeTo">   Relative to what? </param>
	/// <returns>   A translated vector. </returns>
	public static Vector TranslateVector(this UIElement uiElement, Vector vector, UIElement relativeTo)
	{
		Point origin = new Point();
		Point vectorStart = (Point)vector;
		Point originRelativeTo = uiElement.TranslatePoint(origin, relativeTo);
		Point vectorStartRelativeTo = uiElement.TranslatePoint(vectorStart, relativeTo);
		// Both the origin and the point are translated and then subtracted, which cancels any
		// offset and leaves only rotation and scale. For example, if relativeTo is only shifted by
		// (50,0), the vector (3,4) stays (3,4).
		return vectorStartRelativeTo - originRelativeTo;
	}

	/// <summary>   Gets the desired size minus any margins from the source element </summary>
	/// <returns>   The desired size without margins. </returns>
	public static Size GetDesiredSizeWithoutMargins(this UIElement uiElement) =>
		uiElement is FrameworkElement fe
		? new Size(
			Math.Max(fe.DesiredSize.Width - fe.Margin.GetHorizontalTotal(), 0),
			Math.Max(fe.DesiredSize.Height - fe.Margin.GetVerticalTotal(), 0))
		: uiElement.DesiredSize;

	/// <summary>
	/// GetAdornerLayer returns null when no adorner layer lies above the element, and then Add
	/// throws.
	/// </summary>
	public static void Adorn(this UIElement uiElement, Adorner adorner) =>
		AdornerLayer.GetAdornerLayer(uiElement).Add(adorner);

	public static void MoveFocus(this UIElement uiElement, FocusNavigationDirection direction, bool post = false)
	{
		void DoMoveFocus()
		{
			TraversalRequest request = new TraversalRequest(direction);
			uiElement.MoveFocus(request);
		}

		if (post)
		{
			// When post is set, the move is deferred through Globals.Post and this method returns
			// before focus changes.
			Globals.Post(DoMoveFocus);
			return;
		}
		DoMoveFocus();
	}

	public static void FocusPrevious(this UIElement uiElement, bool post = false) => MoveFocus(uiElement, FocusNavigationDirection.Previous, post);

	public static void FocusNext(this UIElement uiElement, bool post = false) => MoveFocus(uiElement, FocusNavigationDirection.Next, post);
	
	/// <summary>   Focuses the target item after the first pass of layout. </summary>
	/// <param name="uiElement">    A UIElement to act on. </param>
	public static void PostFocus(this UIElement uiElement)
	{
		// An element that is not loaded gets FocusOnLoad enabled instead and is not posted. Any
		// UIElement that is not a FrameworkElement is always posted.
		if (uiElement is FrameworkElement fe && !fe.IsLoaded)
		{
			FocusOnLoad.SetEnabled(fe, true);
			return;
		}
		Globals.Post(() => uiElement.Focus());
	}

	/// <summary>   Focuses item or the next one in traversal order (if focus is not available for the first item). </summary>
	/// <param name="uiElement">    A UIElement to act on. </param>
	public static void FocusThisOrNext(this UIElement uiElement, bool post = false)
	{
		// For an element that is not loaded, neither the post flag nor the fallback to the next
		// element applies here; FocusOnLoad takes over.
		if (uiElement is FrameworkElement fe && !fe.IsLoaded)
		{
			FocusOnLoad.SetEnabled(fe, true);
			return;
		}

		void FocusThisOrNext()
		{
			// Focus returns false when the element cannot take focus. The fallback moves to the
			// next element in traversal order, immediately and without posting.
			if (!uiElement.Focus())
			{
				uiElement.FocusNext();
			}
		}

		if (post)
		{
			Globals.Post(FocusThisOrNext);
			return;
		}

		FocusThisOrNext();
	}
}
