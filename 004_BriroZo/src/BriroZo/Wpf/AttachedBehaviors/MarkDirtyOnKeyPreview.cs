/*
 * Calls MarkDirty on a FrameworkElement for every key that reaches it in the preview phase while
 * Enabled is true. Every key counts, including navigation keys, and the event is left unhandled so
 * the key still works normally.
 */
using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class MarkDirtyOnKeyPreview
   {
      public static readonly DependencyProperty EnabledProperty =
          DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(MarkDirtyOnKeyPreview), new FrameworkPropertyMetadata(false, Enabled_Changed));


      [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
      public static bool GetEnabled(FrameworkElement frameworkElement)
         => (bool)frameworkElement.GetValue(EnabledProperty);

      public static void SetEnabled(FrameworkElement frameworkElement, bool value)
         => frameworkElement.SetValue(EnabledProperty, value);

      private static void Enabled_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         var control = (FrameworkElement)d;
         bool value = (bool)e.NewValue;

         // Removing the handler first keeps at most one subscription, whichever way the value
         // changes.
         control.PreviewKeyDown -= FrameworkElement_PreviewKeyDown;

         if (value)
         {
            control.PreviewKeyDown += FrameworkElement_PreviewKeyDown;
         }
      }

      private static void FrameworkElement_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         ((FrameworkElement)sender).MarkDirty();
      }
   }
}
