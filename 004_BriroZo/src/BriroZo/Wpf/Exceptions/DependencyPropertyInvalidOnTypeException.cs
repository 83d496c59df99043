using System.Windows;

namespace BriroZo.Wpf.Exceptions;

/// <summary>
/// Represents an exception that's thrown when dependency property is applied to an unsupported type.
/// </summary>
public class DependencyPropertyInvalidOnTypeException : InvalidOperationException
{
    /// <summary>
    /// Gets the invalid dependency property.
    /// </summary>
    public readonly DependencyProperty DependencyProperty;
    /// <summary>
    /// Gets the type that the property is valid to work on.
    /// </summary>
    public readonly Type TypeValidOn;

    /// <summary>
    /// Construct a <see cref="DependencyPropertyInvalidOnTypeException"/>.
    /// </summary>
    /// <param name="dependencyProperty">The invalid dependency property.</param>
    /// <param name="typeValidOn">The type that the property is valid to work on.</param>
    public DependencyPropertyInvalidOnTypeException(DependencyProperty dependencyProperty, Type typeValidOn) : base($"{dependencyProperty.GetFullName()} Property only valid on objects of type {typeValidOn.FullName}")
    {
        // The property and type are kept as fields, so handlers can inspect them without parsing
        // the message built in the base constructor call.
        DependencyProperty = dependencyProperty;
        TypeValidOn = typeValidOn;
    }
}
