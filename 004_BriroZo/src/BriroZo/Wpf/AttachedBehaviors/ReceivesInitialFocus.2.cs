/*
 * Moves focus into an element each time it raises Loaded while Enabled is true. A Selector focuses
 * its selection through FocusSelectionIfAny, and any other element calls FocusFirst.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.AttachedBehaviors;

public static class ReceivesInitialFocus
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(ReceivesInitialFocus),
        new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static bool GetEnabled(FrameworkElement frameworkElement) => (bool)frameworkElement.GetValue(EnabledProperty);
    public static void SetEnabled(FrameworkElement frameworkElement, bool value) => frameworkElement.SetValue(EnabledProperty, value);

    private static void Enabled_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var control = (FrameworkElement)obj;
        var newValue = (bool)e.NewValue;
        // The handler stays attached after it runs, so an element that is unloaded and loaded
        // again receives initial focus again.
        if (newValue)
            control.Loaded += Control_Loaded;
        else
            control.Loaded -= Control_Loaded;
    }

    private static void Control_Loaded(object sender, RoutedEventArgs e)
    {
        var control = (FrameworkElement)sender;
        // Selector covers item selectors such as ListBox, ComboBox and TabControl.
        if (control is Selector selector)
            selector.FocusSelectionIfAny();
        else
            control.FocusFirst(false);
    }
}
