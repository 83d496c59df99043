using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using BriroZo.Core.Reflection;
using Microsoft.Xaml.Behaviors;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Causes the ContextMenu of the decorated element to be opened when the left mouse button is depressed on the element
/// (or when the element is a Button, on Button.Click).
/// </summary>
public class OpensContextMenu : Behavior<FrameworkElement>
{
    public PlacementMode Placement { get; set; } = PlacementMode.Bottom;

    protected override void OnAttached()
    {
        base.OnAttached();
        // Buttons open the menu on Click, so keyboard activation works too; other elements open it
        // on any mouse button press.
        if (AssociatedObject is Button button)
            button.Click += TryOpenContextMenu;
        else
            AssociatedObject.PreviewMouseDown += TryOpenContextMenu;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        if (AssociatedObject is Button button)
            button.Click -= TryOpenContextMenu;
        else
            AssociatedObject.PreviewMouseDown -= TryOpenContextMenu;
    }

    private void TryOpenContextMenu(object sender, RoutedEventArgs e)
    {
        // Handled is set before the null check, so the press is consumed even when no menu is
        // attached.
        e.Handled = true;
        var contextMenu = AssociatedObject.ContextMenu;
        if (contextMenu == null)
            return;
        // ContextMenuOpening is raised first; a handler that marks it handled cancels opening.
        var eventArgs = PrivateActivator.CreateInstance<ContextMenuEventArgs>(AssociatedObject, true);
        eventArgs.RoutedEvent = FrameworkElement.ContextMenuOpeningEvent;
        AssociatedObject.RaiseEvent(eventArgs);
        if (eventArgs.Handled)
            return;
        contextMenu.PlacementTarget = AssociatedObject;
        contextMenu.Placement = Placement;
        contextMenu.IsOpen = true;
    }
}
