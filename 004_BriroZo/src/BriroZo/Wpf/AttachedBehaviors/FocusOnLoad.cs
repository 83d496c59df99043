/*
 * Focuses an element, or the next focusable one via FocusThisOrNext, when Enabled is set:
 * immediately if the element is already loaded, otherwise on its Loaded event. After focusing on
 * Loaded, the property resets itself to false, which removes the handler, so a later reload does
 * not take focus again.
 */
using System.Windows;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class FocusOnLoad
   {
      public static readonly DependencyProperty EnabledProperty =
          DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(FocusOnLoad), new PropertyMetadata(false, Enabled_Changed));

      public static bool GetEnabled(FrameworkElement frameworkElement)
         => (bool)frameworkElement.GetValue(EnabledProperty);
      public static void SetEnabled(FrameworkElement frameworkElement, bool enabled)
         => frameworkElement.SetValue(EnabledProperty, enabled);

      private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
      {
         // Targets that are not FrameworkElements are ignored.
         if (sender is not FrameworkElement sourceElement)
         {
            return;
         }

         if (e.NewValue is not bool newValue)
         {
            // Do nothing if the value is not a bool.
            return;
         }

         if (newValue)
         {
            if (sourceElement.IsLoaded)
            {
               sourceElement.FocusThisOrNext();
            }
            else
            {
               sourceElement.Loaded += FrameworkElement_Loaded;
            }
         }
         else
         {
            sourceElement.Loaded -= FrameworkElement_Loaded;
         }
      }

      private static void FrameworkElement_Loaded(object sender, RoutedEventArgs e)
      {
         var element = (FrameworkElement)sender;
         // Resetting to false runs Enabled_Changed, which unsubscribes this handler before focus
         // is moved.
         SetEnabled(element, false);

         element.FocusThisOrNext();
      }
   }
}
