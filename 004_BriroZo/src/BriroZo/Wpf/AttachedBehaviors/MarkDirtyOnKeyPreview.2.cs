/*
 * While Enabled is true, each key press previewed by the element or by any of its descendants
 * passes the element to RoutedEvents.MarkDirty. The key is not marked handled and continues on to
 * its target.
 */
using System.Windows;
using System.Windows.Input;

using BriroZo.Windows;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Causes the given FrameworkElement to receive preview key down events and mark itself as dirty (suggest an update to itself).
/// </summary>
public static class MarkDirtyOnKeyPreview
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(MarkDirtyOnKeyPreview),
        new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static bool GetEnabled(FrameworkElement frameworkElement) => (bool)frameworkElement.GetValue(EnabledProperty);
    public static void SetEnabled(FrameworkElement frameworkElement, bool value) => frameworkElement.SetValue(EnabledProperty, value);

    private static void Enabled_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var fe = (FrameworkElement)d;
        var newValue = (bool)e.NewValue;
        // Detaching first keeps one subscription however many times true is assigned, and a false
        // value simply leaves it detached.
        fe.PreviewKeyDown -= FrameworkElement_PreviewKeyDown;
        if (newValue)
            fe.PreviewKeyDown += FrameworkElement_PreviewKeyDown;
    }

    private static void FrameworkElement_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // sender is the element that carries the behavior, not the control that holds focus, so
        // the same element is marked for keys typed anywhere inside it.
        var element = (FrameworkElement)sender;
        RoutedEvents.MarkDirty(element);
    }
}
