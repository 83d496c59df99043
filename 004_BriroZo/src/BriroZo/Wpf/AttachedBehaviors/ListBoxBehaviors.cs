/*
 * Lets a ListBox call a delegate with its selected item when the user double-clicks it or presses
 * Enter. Setting ItemChosen to a delegate hooks MouseDoubleClick and KeyDown, and setting it to
 * anything else unhooks them. An event is marked handled only when an item was selected and the
 * delegate ran.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class ListBoxBehaviors
   {
      /// <summary>
      /// Receives the ListBox and the item that was selected at the moment of the gesture.
      /// </summary>
      public delegate void ItemChosenDelegate(ListBox listBox, object chosenItem);

      public static readonly DependencyProperty ItemChosenProperty =
          DependencyProperty.RegisterAttached("ItemChosen", typeof(ItemChosenDelegate), typeof(ListBoxBehaviors), new FrameworkPropertyMetadata(null, ItemChosen_Changed));

      [AttachedPropertyBrowsableForType(typeof(ListBox))]
      public static ItemChosenDelegate GetItemChosen(ListBox listBox)
         => (ItemChosenDelegate)listBox.GetValue(ItemChosenProperty);

      public static void SetItemChosen(ListBox listBox, ItemChosenDelegate itemChosen)
         => listBox.SetValue(ItemChosenProperty, itemChosen);

      private static void ItemChosen_Changed(object sender, DependencyPropertyChangedEventArgs e)
      {
         if (sender is not ListBox listBox)
         {
            return;
         }
         if (e.NewValue is ItemChosenDelegate)
         {
            // Unsubscribing first keeps a single subscription when one delegate replaces another.
            listBox.MouseDoubleClick -= ListBox_MouseDoubleClick;
            listBox.KeyDown -= ListBox_KeyDown;
            listBox.MouseDoubleClick += ListBox_MouseDoubleClick;
            listBox.KeyDown += ListBox_KeyDown;
         }
         else
         {
            listBox.MouseDoubleClick -= ListBox_MouseDoubleClick;
            listBox.KeyDown -= ListBox_KeyDown;
         }
      }

      private static void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
         if (sender is not ListBox listBox)
         {
            return;
         }
         // A double-click anywhere in the ListBox acts on whatever item is currently selected.
         e.Handled = PerformItemChosenAction(listBox);
      }

      private static void ListBox_KeyDown(object sender, KeyEventArgs e)
      {
         if (sender is not ListBox listBox)
         {
            return;
         }
         // Only Enter is acted on; other keys pass through untouched.
         if (e.Key == Key.Enter)
         {
            e.Handled = PerformItemChosenAction(listBox);
         }
      }

      /// <summary>
      /// Returns false, leaving the event unhandled, when nothing is selected or the delegate is
      /// null. The delegate is read at the time of the gesture, so a replacement takes effect
      /// immediately.
      /// </summary>
      private static bool PerformItemChosenAction(ListBox listBox)
      {
         if (listBox.SelectedItem is null)
         {
            return false;
         }

         var itemChosenDelegate = GetItemChosen(listBox);
         if (itemChosenDelegate is null)
         {
            return false;
         }

         itemChosenDelegate(listBox, listBox.SelectedItem);
         return true;
      }
   }
}
