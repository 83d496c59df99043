/*
 * Adds or removes a FluidMoveBehavior in a panel's Interaction behaviors according to the
 * AnimateChildren flag, so the panel's children animate their layout changes while the flag is
 * true.
 */
using Microsoft.Xaml.Behaviors;
using Microsoft.Xaml.Behaviors.Layout;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Attaches a FluidMoveBehavior to panels to animate any layout changes.
/// </summary>
public static class PanelBehaviors
{
    public static readonly DependencyProperty AnimateChildrenProperty = DependencyProperty.RegisterAttached(
        "AnimateChildren",
        typeof(bool),
        typeof(PanelBehaviors),
        new FrameworkPropertyMetadata(false, AnimateChildren_Changed));

    [AttachedPropertyBrowsableForType(typeof(Panel))]
    public static bool GetAnimateChildren(Panel panel) => (bool)panel.GetValue(AnimateChildrenProperty);
    public static void SetAnimateChildren(Panel panel, bool value) => panel.SetValue(AnimateChildrenProperty, value);

    private static void AnimateChildren_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        var panel = (Panel)sender;
        var newValue = (bool)e.NewValue;
        var behaviors = Interaction.GetBehaviors(panel);
        var fluidLayout = behaviors.FirstOrDefault<FluidMoveBehavior>();
        // Adding only when none is found keeps repeated true assignments from stacking behaviors.
        // A FluidMoveBehavior that is already present, even one added elsewhere, is kept as it is.
        if (newValue && fluidLayout == null)
        {
            // The Children scope animates the panel's items rather than the panel itself; each
            // move takes 180 ms with a cubic ease-out on both axes.
            var fmb = new FluidMoveBehavior
            {
                AppliesTo = FluidMoveScope.Children,
                Duration = TimeSpan.FromMilliseconds(180),
                EaseX = new CubicEase { EasingMode = EasingMode.EaseOut },
                EaseY = new CubicEase { EasingMode = EasingMode.EaseOut },
            };
            behaviors.Add(fmb);
        }
        else if (!newValue && fluidLayout != null)
        {
            // Removes the behavior found by the lookup above, whether or not this class added it.
            behaviors.Remove(fluidLayout);
        }
    }
}
