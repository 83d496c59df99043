/*
 * Helpers for WPF dependency properties: checking that a target has a required type, forming the
 * owner-qualified name, reading default metadata values, and subscribing to value changes.
 */
using BriroZo.Wpf.Exceptions;
using System.Runtime;
using System.Windows;

namespace System.Windows
{
    using System.ComponentModel;
    using System.Diagnostics;

    // ReSharper disable CheckNamespace
    public static class DependencyPropertyExtensions
    {
        [DebuggerHidden]
        public static void ValidateTarget(
            this DependencyProperty dependencyProperty,
            DependencyObject target,
            Type requiredType)
        {
            // The check uses the target's runtime type, so any subclass of the required type
            // passes; a mismatch throws.
            if (!requiredType.IsAssignableFrom(target.GetType()))
                throw new DependencyPropertyInvalidOnTypeException(dependencyProperty, requiredType);
        }

        public static string GetFullName(this DependencyProperty dependencyProperty)
        {
            return dependencyProperty.OwnerType.FullName + "." + dependencyProperty.Name;
        }
        
        public static T GetDefault<T>(this DependencyProperty dependencyProperty)
        {
            return dependencyProperty.GetDefaultFor<T>(dependencyProperty.OwnerType);
        }

        public static T GetDefaultFor<T>(this DependencyProperty dependencyProperty, Type targetType)
        {
            // Metadata can be overridden per type, so the default may differ between the owner and
            // a derived target type. The cast throws if T does not match the stored default.
            return (T) dependencyProperty.GetMetadata(targetType).DefaultValue;
        }
        
        public static DependencyPropertyDescriptor AddChangeHandler(this DependencyProperty property, DependencyObject source, EventHandler eventHandler)
        {
            var descriptor = DependencyPropertyDescriptor.FromProperty(property, property.OwnerType);
            // The descriptor is returned so the caller can later call RemoveValueChanged with the
            // same source and handler.
            descriptor.AddValueChanged(source, eventHandler);
            return descriptor;
        }
    }
}
