/*
 * Changes the Panel.ZIndex of a panel's children, treating the indexes as a dense order from 0 to
 * Count-1. Stepping forward or backward swaps the child with its neighbor. Bringing a child to the
 * front or sending it to the back shifts the children in between by one. DefragZIndex renumbers
 * the children into that dense order, which the swap methods need.
 */
using System.Linq;
using static System.Windows.Controls.Panel;

namespace System.Windows.Controls;

public static class PanelExtensions
{
    /// <summary>
    /// Throws unless both arguments are non-null and the element's visual parent is this panel.
    /// </summary>
    private static void ValidateArgs(Panel panel, UIElement uiElement)
    {
        if (panel == null)
        {
            throw new ArgumentNullException(nameof(panel));
        }

        if (uiElement == null)
        {
            throw new ArgumentNullException(nameof(uiElement));
        }

        if (Media.VisualTreeHelper.GetParent(uiElement) != panel)
        {
            throw new InvalidOperationException($"{nameof(uiElement)} is not a child of {nameof(panel)}");
        }
    }

    /// <summary>
    /// True while the index is below the top index Count-1, e.g. with 3 children, z 1 gives true
    /// and z 2 gives false.
    /// </summary>
    public static bool CanMoveChildForward(this Panel panel, UIElement uiElement)
    {
        ValidateArgs(panel, uiElement);

        var zIndex = GetZIndex(uiElement);
        var lastZIndex = panel.Children.Count - 1;

        return zIndex < lastZIndex;
    }

    public static bool CanSendChildBackwards(this Panel panel, UIElement uiElement)
    {
        ValidateArgs(panel, uiElement);

        var zIndex = GetZIndex(uiElement);
        var firstZIndex = 0;

        return zIndex > firstZIndex;
    }

    public static int MoveChildForward(this Panel panel, UIElement uiElement)
    {
        // The move methods read the index before validating. Validation runs inside the Can*
        // checks.
        var zIndex = GetZIndex(uiElement);

        if (panel.CanMoveChildForward(uiElement) == false)
        {
            return zIndex;
        }

        var newZIndex = zIndex + 1;
        // First throws if no child holds index z+1, so the indexes must be dense.
        var otherChild = panel.Children.OfType<UIElement>().First(child => GetZIndex(child) == newZIndex);

        SetZIndex(uiElement, newZIndex);
        SetZIndex(otherChild, zIndex);

        return newZIndex;
    }

    public static int SendChildBackwards(this Panel panel, UIElement uiElement)
    {
        var zIndex = GetZIndex(uiElement);

        if (panel.CanSendChildBackwards(uiElement) == false)
        {
            return zIndex;
        }

        var newZIndex = zIndex - 1;

        // First throws if no child holds index z-1.
        var otherChild = panel.Children.OfType<UIElement>().First(child => GetZIndex(child) == newZIndex);

        SetZIndex(uiElement, newZIndex);
        SetZIndex(otherChild, zIndex);

        return newZIndex;
    }

    /// <summary>
    /// Every child above the element moves down by one, and the element takes the top index. For
    /// example, with z 0,1,2,3 and the element at 1, the children at 2 and 3 become 1 and 2, and
    /// the element gets 3.
    /// </summary>
    public static int BringChildToFront(this Panel panel, UIElement uiElement)
    {
        var zIndex = GetZIndex(uiElement);

        if (panel.CanMoveChildForward(uiElement) == false)
        {
            return zIndex;
        }

        var newZIndex = panel.Children.Count - 1;

        foreach (UIElement child in panel.Children)
        {
            var childZIndex = GetZIndex(child);

            if (childZIndex > zIndex)
            {
                SetZIndex(child, childZIndex - 1);
            }
        }

        SetZIndex(uiElement, newZIndex);
        return newZIndex;
    }

    /// <summary>
    /// Every child below the element moves up by one, and the element takes index 0.
    /// </summary>
    public static int SendChildToBack(this Panel panel, UIElement uiElement)
    {
        var zIndex = GetZIndex(uiElement);

        if (panel.CanSendChildBackwards(uiElement) == false)
        {
            return zIndex;
        }

        var newZIndex = 0;

        foreach (UIElement child in panel.Children)
        {
            var childZIndex = GetZIndex(child);

            if (childZIndex < zIndex)
            {
                SetZIndex(child, childZIndex + 1);
            }
        }

        SetZIndex(uiElement, newZIndex);
        return newZIndex;
    }

    /// <summary>
    /// OrderBy is stable, so children with equal indexes keep their collection order. For example,
    /// z 5,5,9 becomes 0,1,2.
    /// </summary>
    public static void DefragZIndex(this Panel panel)
    {
        var children = panel.Children.OfType<UIElement>().OrderBy(child => GetZIndex(child)).ToList();
        var zIndex = 0;

        foreach (var child in children)
        {
            SetZIndex(child, zIndex++);
        }
    }
}
