/*
 * Provides smooth vertical scrolling for a ScrollViewer, whose VerticalOffset cannot be animated
 * directly. An attached double is animated instead, and its change callback passes each new value
 * to ScrollToVerticalOffset. AnimateToTopOfView turns an element's position into a target offset
 * for AnimateVerticalOffset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BriroZo.Wpf.AttachedBehaviors;

public static class ScrollViewerBehaviors
{
    public static readonly DependencyProperty AnimatedVerticalOffsetProperty =
        DependencyProperty.RegisterAttached("AnimatedVerticalOffset", typeof(double), typeof(ScrollViewerBehaviors),
            new FrameworkPropertyMetadata(0.0, AnimatedVerticalOffset_Changed));

    [AttachedPropertyBrowsableForType(typeof(ScrollViewer))]
    public static double GetAnimatedVerticalOffset(ScrollViewer scrollViewer) =>
        (double)scrollViewer.GetValue(AnimatedVerticalOffsetProperty);

    public static void SetAnimatedVerticalOffset(ScrollViewer scrollViewer, double value) =>
        scrollViewer.SetValue(AnimatedVerticalOffsetProperty, value);

    private static void AnimatedVerticalOffset_Changed(object sender, DependencyPropertyChangedEventArgs e) =>
        ((ScrollViewer)sender).ScrollToVerticalOffset((double)e.NewValue);

    private static readonly Duration DefaultScrollDuration = new(TimeSpan.FromMilliseconds(480));

    public static void AnimateVerticalOffset(this ScrollViewer scrollViewer, double targetOffset, Duration? duration = null)
    {
        // Keeps the target inside the scrollable range: with ScrollableHeight 500, a target of 800
        // becomes 500 and -20 becomes 0.
        double target = Math.Clamp(targetOffset, 0, scrollViewer.ScrollableHeight);

        // Removing any running animation and resetting the base value to the real offset makes the
        // new animation, which has no From, start where the view is now.
        scrollViewer.BeginAnimation(AnimatedVerticalOffsetProperty, null);
        SetAnimatedVerticalOffset(scrollViewer, scrollViewer.VerticalOffset);

        DoubleAnimation animation = new(target, duration ?? DefaultScrollDuration)
        {
            EasingFunction = new CubicEase { EasingMode = EasingMode.EaseInOut },
            FillBehavior = FillBehavior.Stop
        };
        // FillBehavior.Stop drops the animated value when it ends, so the base value is set to the
        // target here; otherwise the view would jump back to the start.
        animation.Completed += (_, _) => SetAnimatedVerticalOffset(scrollViewer, target);

        scrollViewer.BeginAnimation(AnimatedVerticalOffsetProperty, animation);
    }

    public static void AnimateToTopOfView(this ScrollViewer scrollViewer, FrameworkElement element, Duration? duration = null)
    {
        // Y is the element's top relative to the viewport; with an offset of 200 and Y of 150, the
        // target is 350.
        double elementTop = element.TransformToVisual(scrollViewer).Transform(new Point(0, 0)).Y;
        scrollViewer.AnimateVerticalOffset(scrollViewer.VerticalOffset + elementTop, duration);
    }
}
