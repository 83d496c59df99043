/*
 * Extension helpers for a DependencyProperty. They check that a target object's type can carry the
 * property, build an owner-qualified name, read default values from metadata, and subscribe to
 * value changes through a property descriptor.
 */
namespace System.Windows;

using System.ComponentModel;

using BriroZo.Core;
using BriroZo.Wpf.Exceptions;

public static class DependencyPropertyExtensions
{
	[System.Diagnostics.DebuggerHidden]
	public static void ValidateTarget(this DependencyProperty dependencyProperty, DependencyObject target, Type requiredType)
	{
		// IsAssignableFrom accepts the required type itself and any subclass or implementer, and
		// throws for anything else.
		if (!requiredType.IsAssignableFrom(target.GetType()))
		{
			throw new DependencyPropertyInvalidOnTypeException(dependencyProperty, requiredType);
		}
	}

	public static string GetFullName(this DependencyProperty dependencyProperty) => $"{dependencyProperty.OwnerType.FullName}.{dependencyProperty.Name}";

	public static T? GetDefault<T>(this DependencyProperty dependencyProperty) => dependencyProperty.GetDefaultFor<T>(dependencyProperty.OwnerType);

	public static T? GetDefaultFor<T>(this DependencyProperty dependencyProperty, Type targetType)
	{
		// Metadata is looked up for targetType, so a type that overrides the metadata yields its
		// own default.
		return (T?)dependencyProperty.GetMetadata(targetType).DefaultValue;
	}

    public static DependencyPropertyDescriptor AddChangeHandler(this DependencyProperty property, DependencyObject source, EventHandler eventHandler)
    {
        // Returning the descriptor lets the caller later remove the same handler from source.
        DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(property, property.OwnerType);
        dpd.AddValueChanged(source, eventHandler);
        return dpd;
    }
}
