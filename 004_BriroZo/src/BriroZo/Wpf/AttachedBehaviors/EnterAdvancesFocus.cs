/*
 * Makes the Enter key move keyboard focus to the next element for any UIElement that has Enabled
 * turned on, by handling PreviewKeyDown. For a TextBox that has a selection, the first Enter can
 * instead change or collapse the selection as chosen by SelectionBehaviorOverride. Once that
 * leaves no selection, a later Enter moves focus. TextBoxes that accept returns keep the Enter key
 * for themselves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class EnterAdvancesFocus
   {
      /// <summary>
      /// What the first Enter does to a TextBox selection; None skips straight to moving focus, and
      /// the registered default is MoveToSelectionEnd.
      /// </summary>
      public enum SelectionBehaviorOverride
      {
         None,

         SelectAll,
         MoveToStart,
         MoveToEnd,
         MoveToSelectionStart,
         MoveToSelectionEnd,
      }

      public static readonly DependencyProperty EnabledProperty =
          DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(EnterAdvancesFocus), new FrameworkPropertyMetadata(false, Enabled_Changed));

      public static readonly DependencyProperty SelectionBehaviorOverrideProperty =
          DependencyProperty.RegisterAttached("SelectionBehaviorOverride", typeof(SelectionBehaviorOverride), typeof(EnterAdvancesFocus), new FrameworkPropertyMetadata(SelectionBehaviorOverride.MoveToSelectionEnd));

      [AttachedPropertyBrowsableForType(typeof(UIElement))]
      public static bool GetEnabled(UIElement uiElement)
         => (bool)uiElement.GetValue(EnabledProperty);

      public static void SetEnabled(UIElement uiElement, bool value)
         => uiElement.SetValue(EnabledProperty, value);

      private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
      {
         var uiElement = (UIElement)sender;
         bool value = (bool)e.NewValue;

         // Removing the handler first keeps at most one subscription per element.
         uiElement.PreviewKeyDown -= UIElement_PreviewKeyDown;

         if (value)
         {
            uiElement.PreviewKeyDown += UIElement_PreviewKeyDown;
         }
      }

      [AttachedPropertyBrowsableForType(typeof(TextBox))]
      public static SelectionBehaviorOverride GetSelectionBehaviorOverride(TextBox textBox)
         => (SelectionBehaviorOverride)textBox.GetValue(SelectionBehaviorOverrideProperty);

      public static void SetSelectionBehaviorOverride(TextBox textBox, SelectionBehaviorOverride value)
         => textBox.SetValue(SelectionBehaviorOverrideProperty, value);

      private static void UIElement_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key != Key.Enter)
         {
            return;
         }

         if (sender is TextBox textBox)
         {
            // The event is left unhandled so the TextBox can insert a new line.
            if (textBox.AcceptsReturn)
            {
               return;
            }

            if (textBox.HasSelection())
            {
               switch (GetSelectionBehaviorOverride(textBox))
               {
                  case SelectionBehaviorOverride.SelectAll:
                     // If everything is already selected, the code falls through and moves focus,
                     // so the Enter after a SelectAll advances.
                     if (!textBox.IsAllSelected())
                     {
                        textBox.SelectAll();
                        return;
                     }
                     break;
                  case SelectionBehaviorOverride.MoveToStart:
                     // Each Move option collapses the selection to a caret and returns without
                     // handling the event; HasSelection is then false, so the next Enter moves
                     // focus.
                     textBox.Select(0, 0);
                     return;
                  case SelectionBehaviorOverride.MoveToEnd:
                     textBox.Select(textBox.Text.Length, 0);
                     return;
                  case SelectionBehaviorOverride.MoveToSelectionStart:
                     textBox.SelectionLength = 0;
                     return;
                  case SelectionBehaviorOverride.MoveToSelectionEnd:
                     // A selection starting at 3 with length 4 leaves the caret at 7.
                     var selectionEnd = textBox.SelectionStart + textBox.SelectionLength;
                     textBox.Select(selectionEnd, 0);
                     return;
               }
            }
         }

         // textBox was null, has no selection, or is not configured to use an override method.
         ((UIElement)sender).FocusNext();
         // Marking the event handled stops the Enter being processed further as an ordinary key
         // press.
         e.Handled = true;
      }
   }
}
