/*
 * Exposes an attached property that replaces an element's input bindings with those of an assigned
 * collection. The copy happens in the coerce callback, which clears the element's own
 * InputBindings and adds every binding from the new value; a null value leaves them untouched.
 */
using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedProperties;

public static class InputBindings
{
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.RegisterAttached(
            "Value",
            typeof(InputBindingCollection),
            typeof(InputBindings),
            new FrameworkPropertyMetadata(
                null,
                null,
                Coerce_Value));

    public static InputBindingCollection GetValue(UIElement element) => null!;

    public static void SetValue(UIElement element, InputBindingCollection value) => 
        element.SetValue(ValueProperty, value);

    static object? Coerce_Value(DependencyObject target, object value)
    {
        var element = (UIElement)target;
        var list = (InputBindingCollection)value;
        if (list != null)
        {
            element.InputBindings.Clear();
            element.InputBindings.AddRange(list);
        }

        // Returning null means the property itself keeps no collection once its bindings have been
        // copied onto the element.
        return null;
    }
}
