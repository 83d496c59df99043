/*
 * Lets markup call a method on an element. Assigning the attached MethodName property runs a
 * parameterless instance method of that name on the element through reflection. The work happens
 * in the coerce callback, which always returns UnsetValue, so WPF rejects the value and the
 * property never keeps the name.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;

namespace BriroZo.Wpf.AttachedActions;

public static class ExecuteMethod
{
    public static string? GetMethodName(DependencyObject obj) => null;

    public static void SetMethodName(DependencyObject obj, string? methodName) =>
        obj.SetValue(MethodNameProperty, methodName);

    public static readonly DependencyProperty MethodNameProperty =
        DependencyProperty.RegisterAttached("MethodName", typeof(string), typeof(ExecuteMethod),
            new PropertyMetadata(null, null, Coerce_MethodName));

    /// <summary>
    /// Outside design mode, a non-blank name is trimmed and looked up on the element's runtime
    /// type, including non-public members. Invoking with null arguments means the method must take
    /// no parameters.
    /// </summary>
    private static object? Coerce_MethodName(DependencyObject target, object? value)
    {
        if (DesignerProperties.GetIsInDesignMode(target))
            return DependencyProperty.UnsetValue;

        string? methodName = (string?)value;
        if (!string.IsNullOrWhiteSpace(methodName))
        {
            Type typeBeingConfigured = target.GetType();
            MethodInfo? methodInfo = typeBeingConfigured.GetMethod(
                methodName.Trim(),
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod
            );
            if (methodInfo == null)
                throw new MissingMethodException(typeBeingConfigured.FullName, methodName);
            methodInfo.Invoke(target, null);
        }
        return DependencyProperty.UnsetValue;
    }
}
