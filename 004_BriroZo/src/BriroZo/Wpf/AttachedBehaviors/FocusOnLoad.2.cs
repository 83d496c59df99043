/*
 * Focuses an element once per request. Setting Enabled to true calls FocusThisOrNext at once if
 * the element is loaded, or else on its next Loaded event, after which the flag is cleared.
 */
using System.Windows;

using BriroZo.Wpf;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Sets focus on a view when it finishes loading or when its Enabled property becomes true.
/// </summary>
public static class FocusOnLoad
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(FocusOnLoad),
        new PropertyMetadata(false, Enabled_Changed));

    public static bool GetEnabled(FrameworkElement frameworkElement) => (bool)frameworkElement.GetValue(EnabledProperty);
    public static void SetEnabled(FrameworkElement frameworkElement, bool enabled) => frameworkElement.SetValue(EnabledProperty, enabled);

    private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not FrameworkElement fe)
            return;
        // Values that aren't bool are ignored; false only detaches a Loaded handler that is still
        // pending.
        if (e.NewValue is bool b)
        {
            if (b)
                if (fe.IsLoaded)
                    fe.FocusThisOrNext(false);
                else
                    fe.Loaded += FrameworkElement_Loaded;
            else
                fe.Loaded -= FrameworkElement_Loaded;
        }
    }

    /// <summary>
    /// Setting Enabled back to false runs Enabled_Changed, which detaches this handler, so focus
    /// happens once per true assignment and a later true can request it again.
    /// </summary>
    private static void FrameworkElement_Loaded(object sender, RoutedEventArgs e)
    {
        var fe = (FrameworkElement)sender;
        SetEnabled(fe, false);
        fe.FocusThisOrNext(false);
    }
}
