/*
 * Layout and focus helpers for WPF elements. The Arrange overloads place an element so a given
 * point sits at one of nine alignment positions on its desired size. When no alignment is passed,
 * it is taken from the element, and margins can optionally be ignored. TranslateVector converts a
 * vector between element coordinate spaces. The focus helpers move or set keyboard focus either at
 * once or through Globals.Post. For framework elements not yet loaded, they enable FocusOnLoad
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.AttachedBehaviors;
using Globals = BriroZo.Core.Globals;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class UIElementExtensions
{
    public static void Arrange(this UIElement uiElement, Point position, bool ignoreMargins = false)
    {
        uiElement.Arrange(position.X, position.Y, ignoreMargins);
    }

    public static void Arrange(this UIElement uiElement, double x, double y, bool ignoreMargins = false)
    {
        var alignable = uiElement as IAlignable;
        var element = uiElement as FrameworkElement;
        
        // The alignment comes from IAlignable first, then from GetAlignment for a framework
        // element, and is Center otherwise.
        var alignment = alignable?.Alignment 
            ?? (element != null 
            ? element.GetAlignment() 
            : Alignment.Center);

        uiElement.Arrange(x, y, alignment, ignoreMargins);
    }

    public static void Arrange(this UIElement uiElement, Point position, Alignment pointAlignment, bool ignoreMargins = false)
    {
        uiElement.Arrange(position.X, position.Y, pointAlignment, ignoreMargins);
    }

    public static void Arrange(this UIElement uiElement, double x, double y, Alignment pointAlignment, bool ignoreMargins = false)
    {
        var element = uiElement as FrameworkElement;

        // With margins ignored, the point is aligned against the content area, while the final
        // rect still uses the full desired size.
        var size = ignoreMargins && element != null 
            ? element.GetDesiredSizeWithoutMargins() 
            : uiElement.DesiredSize;
        
        var left = x - size.Width;
        var centered = x - size.Width / 2;
        var right = x;
        
        var top = y - size.Height;
        var middle = y - size.Height / 2;
        var bottom = y;

        // The alignment names where the element lies relative to the point. TopLeft puts it above
        // and left, so the point is its bottom-right corner. Center with size 100x40 at (200,100)
        // gives an origin of (150,80).
        var location = pointAlignment switch
        {
            Alignment.TopLeft => new Point(left, top),
            Alignment.Top => new Point(centered,top),
            Alignment.TopRight => new Point(right, top),
            Alignment.Left => new Point(left, middle),
            Alignment.Center => new Point(centered, middle),
            Alignment.Right => new Point(right, middle),
            Alignment.BottomLeft => new Point(left, bottom),
            Alignment.Bottom => new Point(centered, bottom),
            Alignment.BottomRight => new Point(right, bottom),
            _ => throw new ArgumentException(nameof(pointAlignment))
        };

        if (ignoreMargins && element != null)
            location = (Point) Point.Subtract(location, new Point(element.Margin.Left, element.Margin.Top));

        var rect = new Rect(location, uiElement.DesiredSize);
        uiElement.Arrange(rect);
    }

    public static Vector TranslateVector(this UIElement uiElement, Vector vector, UIElement relativeTo)
    {
        var originPoint = new Point();
        var vectorPoint = (Point) vector;
        
        // Translating both the origin and the vector's tip, then subtracting, cancels the offset
        // and keeps only scale and rotation between the two coordinate spaces.
        var originTranslated = uiElement.TranslatePoint(originPoint, relativeTo);
        var vectorTranslated = uiElement.TranslatePoint(vectorPoint, relativeTo);

        var translatedVector = Point.Subtract(vectorTranslated, originTranslated);

        return translatedVector;
    }

    public static Size GetDesiredSizeWithoutMargins(this UIElement uiElement)
    {
        // A non-framework element has no margin, so its desired size is returned as is. Sizes that
        // would go negative after removing margins are clamped to zero.
        return uiElement is not FrameworkElement element ? uiElement.DesiredSize : new Size
        {
            Width = Math.Max(element.DesiredSize.Width - element.Margin.GetHorizontalTotal(), 0),
            Height = Math.Max(element.DesiredSize.Height - element.Margin.GetVerticalTotal(), 0)
        };
    }

    public static void Adorn(this UIElement uiElement, Adorner adorner)
    {
        var layer = AdornerLayer.GetAdornerLayer(uiElement);
        layer.Add(adorner);
    }

    public static void MoveFocus(this UIElement uiElement, FocusNavigationDirection direction, bool post = false)
    {
        void Move()
        {
            var traversalRequest = new TraversalRequest(direction);
            uiElement.MoveFocus(traversalRequest);
        }

        if (post)
            Globals.Post(Move);
        else Move();
    }

    public static void FocusPrevious(this UIElement uiElement, bool post = false)
    {
        uiElement.MoveFocus(FocusNavigationDirection.Previous, post);
    }

    public static void FocusNext(this UIElement uiElement, bool post = false)
    {
        uiElement.MoveFocus(FocusNavigationDirection.Next, post);
    }

    public static void PostFocus(this UIElement uiElement)
    {
        var element = uiElement as FrameworkElement;

        // For an element not loaded yet, the request is handed to FocusOnLoad and nothing is
        // posted.
        if (element != null && !element.IsLoaded)
        {
            FocusOnLoad.SetEnabled(element, true);
            return;
        }
        Globals.Post(() => uiElement.Focus());
    }

    public static void FocusThisOrNext(this UIElement uiElement, bool post = false)
    {
        var element = uiElement as FrameworkElement;

        if (element != null && !element.IsLoaded)
        {
            FocusOnLoad.SetEnabled(element, true);
            return;
        }
        
        void Execute()
        {
            // If this element refuses focus, focus moves to the next element in tab order instead.
            // That move is not posted again.
            var success = uiElement.Focus();
            if (!success)
                uiElement.FocusNext();
        }

        if (post)
            Globals.Post(Execute);
        else Execute();
    }
}
