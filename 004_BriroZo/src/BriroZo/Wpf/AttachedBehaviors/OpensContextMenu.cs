/*
 * Behavior that opens the element's own ContextMenu on an ordinary click: Click for buttons and
 * PreviewMouseDown, from any mouse button, for other elements. Before opening, it raises
 * ContextMenuOpening on the element so that handlers can cancel. It then positions the menu
 * relative to the element using Placement.
 */
using BriroZo.Core.Reflection;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public class OpensContextMenu : Behavior<FrameworkElement>
   {
      /// <summary>
      /// The default places the menu below the element.
      /// </summary>
      public PlacementMode Placement { get; set; } = PlacementMode.Bottom;

      protected override void OnAttached()
      {
         base.OnAttached();
         if (AssociatedObject is Button button)
         {
            button.Click += TryOpenContextMenu;
         }
         else
         {
            AssociatedObject.PreviewMouseDown += TryOpenContextMenu;
         }
      }

      protected override void OnDetaching()
      {
         base.OnDetaching();
         if (AssociatedObject is Button button)
         {
            button.Click -= TryOpenContextMenu;
         }
         else
         {
            AssociatedObject.PreviewMouseDown -= TryOpenContextMenu;
         }
      }

      private void TryOpenContextMenu(object sender, RoutedEventArgs e)
      {
         // The triggering event is handled even when there is no menu, so the click goes no
         // further.
         e.Handled = true;
         var contextMenu = AssociatedObject.ContextMenu;
         if (contextMenu is null)
         {
            return;
         }

         // Override the placement target. Note: The menu being intended to show is no longer said menu's direct parent.
         var eventArgs = PrivateActivator.CreateInstance<ContextMenuEventArgs>(AssociatedObject, true);
         eventArgs.RoutedEvent = FrameworkElement.ContextMenuOpeningEvent;
         AssociatedObject.RaiseEvent(eventArgs);
         // A handler that sets Handled on the opening event cancels the menu.
         if (eventArgs.Handled)
         {
            // Cancelled by event handler.
            return;
         }

         // The target and placement are set on every open, so the menu is positioned against this
         // element.
         contextMenu.PlacementTarget = AssociatedObject;
         contextMenu.Placement = Placement;
         contextMenu.IsOpen = true;
      }
   }
}
