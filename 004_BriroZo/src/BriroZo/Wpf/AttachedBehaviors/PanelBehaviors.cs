/*
 * Animates a Panel's children to their new layout positions by adding a FluidMoveBehavior to the
 * panel's Interaction behaviors, and removes it when the property is turned off. Children slide
 * over 180 ms with a cubic ease-out on both axes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;
using Microsoft.Xaml.Behaviors.Layout;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class PanelBehaviors
   {
      public static readonly DependencyProperty AnimateChildrenProperty =
          DependencyProperty.RegisterAttached("AnimateChildren", typeof(bool), typeof(PanelBehaviors), new FrameworkPropertyMetadata(false, AnimateChildren_Changed));

      [AttachedPropertyBrowsableForType(typeof(Panel))]
      public static bool GetAnimateChildren(Panel panel)
         => (bool)panel.GetValue(AnimateChildrenProperty);

      public static void SetAnimateChildren(Panel panel, bool value)
         => panel.SetValue(AnimateChildrenProperty, value);

      private static void AnimateChildren_Changed(object sender, DependencyPropertyChangedEventArgs e)
      {
         var panel = (Panel)sender;
         bool value = (bool)e.NewValue;

         var behaviors = Interaction.GetBehaviors(panel);
         // An existing FluidMoveBehavior found here is reused rather than duplicated, and turning
         // the property off removes that one.
         var fluidMoveBehavior = behaviors.FirstOrDefault<FluidMoveBehavior>();

         if (value && fluidMoveBehavior is null)
         {
            fluidMoveBehavior = new FluidMoveBehavior()
            {
               AppliesTo = FluidMoveScope.Children,
               Duration = TimeSpan.FromMilliseconds(180),
               EaseX = new CubicEase { EasingMode = EasingMode.EaseOut },
               EaseY = new CubicEase { EasingMode = EasingMode.EaseOut }
            };
            behaviors.Add(fluidMoveBehavior);
         }
         else if (!value && fluidMoveBehavior is not null)
         {
            // Removing the behavior from the collection stops the animation for later layout
            // changes.
            behaviors.Remove(fluidMoveBehavior);
         }
      }
   }
}
