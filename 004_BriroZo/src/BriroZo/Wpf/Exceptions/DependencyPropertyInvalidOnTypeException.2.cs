/*
 * Exception for a dependency property used on an object of the wrong type; it keeps the property
 * and the valid type, and its message joins the property's full name with that type's full name.
 */
using System.Windows;

namespace BriroZo.Wpf.Exceptions;

public class DependencyPropertyInvalidOnTypeException : InvalidOperationException
{
    public readonly DependencyProperty DependencyProperty;
    public readonly Type TypeValidOn;

    public DependencyPropertyInvalidOnTypeException(DependencyProperty dependencyProperty, Type typeValidOn)
        : base(dependencyProperty.GetFullName() + " Property only valid on objects of type " + typeValidOn.FullName)
    {
        DependencyProperty = dependencyProperty;
        TypeValidOn = typeValidOn;
    }
}
