using System.ComponentModel;
using System.Reflection;
using System.Windows;

namespace BriroZo.Wpf.AttachedActions;

/// <summary>
/// Causes a named method on the target to be invoked (such as when
/// a view is activated).
/// </summary>
public static class ExecuteMethod
{
    public static readonly DependencyProperty MethodNameProperty = DependencyProperty.RegisterAttached(
        "MethodName",
        typeof(string),
        typeof(ExecuteMethod),
        new(null, null, Coerce_MethodName));

    /// <summary>
    /// The getter always returns null, since the coerced value is never stored.
    /// </summary>
    public static string? GetMethodName(DependencyObject obj) => null;
    public static void SetMethodName(DependencyObject obj, string? methodName) => obj.SetValue(MethodNameProperty, methodName);

    /// <summary>
    /// The method runs during coercion, once for each value set; returning UnsetValue keeps the
    /// property unset, so setting the same name again runs it again.
    /// </summary>
    private static object Coerce_MethodName(DependencyObject target, object? value)
    {
        // Don't execute this method when in Blend's design mode, otherwise you'll get a FileNotFoundException.
        if (DesignerProperties.GetIsInDesignMode(target))
            return DependencyProperty.UnsetValue;

        var methodName = (string?)value;
        if (!string.IsNullOrWhiteSpace(methodName))
        {
            var type = target.GetType();
            var bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            // Leading and trailing spaces in the name are ignored; public and non-public instance
            // methods with no parameters are matched.
            var methodCallInfo = type.GetMethod(methodName.Trim(), bindingFlags);
            // An unknown name throws rather than being ignored.
            if (methodCallInfo == null)
                throw new MissingMethodException(type.FullName!, methodName);
            methodCallInfo.Invoke(target, null);
        }

        return DependencyProperty.UnsetValue;
    }
}
