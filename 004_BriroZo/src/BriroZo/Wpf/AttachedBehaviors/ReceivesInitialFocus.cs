/*
 * While Enabled is true, moves focus into the element each time it raises Loaded. A Selector
 * focuses its selection through FocusSelectionIfAny, and any other element uses FocusFirst. Unlike
 * the other load-time focus behavior, the property stays set, so focus moves on every load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class ReceivesInitialFocus
   {
      public static readonly DependencyProperty EnabledProperty =
          DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(ReceivesInitialFocus), new FrameworkPropertyMetadata(false, Enabled_Changed));


      [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
      public static bool GetEnabled(FrameworkElement frameworkElement)
         => (bool)frameworkElement.GetValue(EnabledProperty);

      public static void SetEnabled(FrameworkElement frameworkElement, bool value)
         => frameworkElement.SetValue(EnabledProperty, value);

      private static void Enabled_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         var control = (FrameworkElement)obj;
         if ((bool)e.NewValue)
         {
            // The handler stays subscribed until Enabled goes back to false.
            control.Loaded += Control_Loaded;
         }
         else
         {
            control.Loaded -= Control_Loaded;
         }
      }

      private static void Control_Loaded(object sender, RoutedEventArgs e)
      {
         var element = (FrameworkElement)sender;
         // ListBoxes, ComboBoxes and other Selectors take this branch.
         if (element is Selector selector)
         {
            selector.FocusSelectionIfAny();
         }
         else
         {
            element.FocusFirst();
         }
      }
   }
}
