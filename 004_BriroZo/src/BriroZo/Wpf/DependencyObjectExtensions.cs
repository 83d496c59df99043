using BriroZo.Core.Interfaces;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class DependencyObjectExtensions
{
    /// <summary>
    /// Binds the same property on both objects, e.g. one element's Width to another element's
    /// Width.
    /// </summary>
    public static Binding SetBinding(this DependencyObject targetObject, DependencyProperty sharedDependencyProperty, DependencyObject sourceObject,
        BindingMode bindingMode = BindingMode.TwoWay, UpdateSourceTrigger updateSourceTrigger = UpdateSourceTrigger.PropertyChanged, IValueConverter? converter = null, object? converterParameter = null)
    {
        return targetObject.SetBinding(sharedDependencyProperty, sourceObject, sharedDependencyProperty, bindingMode, updateSourceTrigger, converter, converterParameter);
    }

    /// <summary>
    /// Defaults to two-way with updates on every change, so target edits reach the source at once.
    /// Returns the binding that was applied.
    /// </summary>
    public static Binding SetBinding(this DependencyObject targetObject, DependencyProperty targetDependencyProperty, DependencyObject sourceObject, DependencyProperty sourceDependencyProperty,
        BindingMode bindingMode = BindingMode.TwoWay, UpdateSourceTrigger updateSourceTrigger = UpdateSourceTrigger.PropertyChanged, IValueConverter? converter = null, object? converterParameter = null)
    {
        var binding = new Binding
        {
            Source = sourceObject,
            Path = new PropertyPath(sourceDependencyProperty),
            Mode = bindingMode,
            UpdateSourceTrigger = updateSourceTrigger,
            Converter = converter,
            ConverterParameter = converterParameter,
        };
        BindingOperations.SetBinding(targetObject, targetDependencyProperty, binding);
        return binding;
    }

    /// <summary>
    /// Binds each listed property to the same property on the source, two-way, with no converter.
    /// </summary>
    public static void SetMultipleBindings(this DependencyObject targetObject, DependencyObject sourceObject, params DependencyProperty[] sharedDependencyProperties)
    {
        targetObject.SetMultipleBindings(sourceObject, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, sharedDependencyProperties);
    }

    public static void SetMultipleBindings(this DependencyObject targetObject, DependencyObject sourceObject,
        BindingMode bindingMode, UpdateSourceTrigger updateSourceTrigger, params DependencyProperty[] sharedDependencyProperties)
    {
        // Bindings are set in order, so a failure part-way leaves the earlier bindings in place.
        foreach (var dependencyProperty in sharedDependencyProperties)
        {
            targetObject.SetBinding(dependencyProperty, sourceObject, bindingMode, updateSourceTrigger);
        }
    }

    /// <summary>
    /// The property must carry a binding, or the expression lookup gives null and this throws.
    /// Pulls the source value into the target.
    /// </summary>
    public static void ResetBinding(this DependencyObject dependencyObject, DependencyProperty property)
    {
        BindingOperations.GetBindingExpressionBase(dependencyObject, property).UpdateTarget();
    }

    /// <summary>
    /// Same precondition as ResetBinding. Pushes the target value into the source, which an
    /// Explicit trigger otherwise never does.
    /// </summary>
    public static void UpdateBinding(this DependencyObject dependencyObject, DependencyProperty property)
    {
        BindingOperations.GetBindingExpressionBase(dependencyObject, property).UpdateSource();
    }

    /// <summary>
    /// Enumerates the ancestors of the child dependency object.
    /// </summary>
    /// <param name="child">The child dependency object.</param>
    /// <param name="includeSelf">True to include the specified child dependency object, otherwise false.</param>
    /// <returns>An enumerator for the ancestors of the child dependency object.</returns>
    public static IEnumerable<DependencyObject> EnumerateAncestors(this DependencyObject child, bool includeSelf = false)
    {
        if (includeSelf)
        {
            yield return child;
        }

        // Walks visual parents only, up to the root.
        var ancestor = VisualTreeHelper.GetParent(child);
        while (ancestor != null)
        {
            yield return ancestor;
            ancestor = VisualTreeHelper.GetParent(ancestor);
        }
    }

    /// <summary>
    /// Finds the first ancestor of a specified type.
    /// </summary>
    /// <typeparam name="T">The type of ancestor to find.</typeparam>
    /// <param name="child">The child dependency object.</param>
    /// <param name="includeSelf">True to include the specified child dependency object, otherwise false.</param>
    /// <param name="stopAt">The object at which the find operation should cease if the specified ancestor is not found.</param>
    /// <returns>The first ancestor of the specified type if it is found, otherwise null.</returns>
    public static T? FindAncestorOfType<T>(this DependencyObject child, bool includeSelf = false, object? stopAt = null) where T : class
    {
        // The walk is lazy and stops at the first match.
        foreach (var ancestor in child.EnumerateAncestors(includeSelf))
        {
            if (ancestor is T result)
            {
                return result;
            }

            // The stop object is tested for type before the walk ends, so a match there is still
            // returned. It is compared by reference, and with includeSelf false the child itself
            // is never compared.
            if (ancestor == stopAt)
            {
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Find the children of a parent dependency object.
    /// </summary>
    /// <typeparam name="T">The type of children to find.</typeparam>
    /// <param name="parent">The parent dependency object.</param>
    /// <returns>The children with the specified type.</returns>
    public static IEnumerable<T> FindChildrenOfType<T>(this DependencyObject? parent, string? childName = default) where T : DependencyObject
    {
        // A null parent yields an empty sequence instead of throwing. Nothing runs until the
        // result is enumerated.
        if (parent != null)
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < count; ++i)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T result)
                {
                    // When a name is given, only FrameworkElements can match; other objects of
                    // type T are skipped.
                    if (childName == null || (child as FrameworkElement)?.Name == childName)
                    {
                        yield return result;
                    }
                }

                // The search continues below a match, so nested matches are returned too, in
                // depth-first order.
                foreach (var childOfChild in child.FindChildrenOfType<T>(childName))
                {
                    yield return childOfChild;
                }
            }
        }
    }

    /// <summary>
    /// Depth-first search that returns the first element with the name. The parent itself is not
    /// tested, and null means no match.
    /// </summary>
    public static FrameworkElement? FindChildByName(this DependencyObject parent, string name)
    {
        var childCount = VisualTreeHelper.GetChildrenCount(parent);
        for (var i = 0; i < childCount; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is FrameworkElement direct && direct.Name == name)
            {
                return direct;
            }
            if (FindChildByName(child, name) is { } found)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    ///     A convenience method to efficiently clear one or more dependency properties on the object.
    /// </summary>
    /// <param name="dObj">The dependency object to clear.</param>
    /// <param name="properties">
    ///     The dependency properties to be cleared - can be either instances of DependencyProperty or DependencyPropertyKey.
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="properties"/> contains an entry that is not a DependencyProperty.</exception>
    [DebuggerHidden]
    public static void ClearValues(this DependencyObject dObj, params object[] properties)
    {
        // Items are cleared in order, so a bad entry throws after the earlier ones are already
        // cleared.
        foreach (var item in properties)
        {
            if (item is DependencyProperty dp)
            {
                dObj.ClearValue(dp);
            }
            else if (item is DependencyPropertyKey dpKey)
            {
                // A read-only property can only be cleared through its key.
                dObj.ClearValue(dpKey);
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(properties), item, @"Value is not a DependencyProperty or DependencyPropertyKey object.");
            }
        }
    }
}
