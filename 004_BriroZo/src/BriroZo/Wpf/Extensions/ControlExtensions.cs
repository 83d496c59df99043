using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Exceptions;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Extensions;

/// <summary>
/// Looks up named parts in a control's own Template; ContentPresenterExtensions handles content
/// templates.
/// </summary>
public static class ControlExtensions
{
    /// <param name="control">A <see cref="Control"/>.</param>
    /// <param name="partName">The template part name to search for.</param>
    /// <exception cref="RequiredTemplatePartMissingException">No <see cref="FrameworkElement"/> with the
    ///  given <paramref name="partName"/> was found in the control's template.</exception>
    /// <exception cref="TemplatePartTypeMismatchException">A <see cref="FrameworkElement"/> with the given
    ///  <paramref name="partName"/> was found in the control's template, but its type doesn't correspond
    ///  to <typeparamref name="TPart"/> or a derived type.</exception>
    public static TPart GetRequiredTemplatePart<TPart>(this Control control, string partName)
            where TPart : class
    {
        // The control is passed as the templated parent, so the name resolves within its applied
        // template.
        var foundPart = control.Template.FindName(partName, control);
        // The two failures are reported separately: no element with this name, or an element that
        // is not a TPart.
        if (foundPart is null)
        {
            throw new RequiredTemplatePartMissingException(partName, typeof(TPart));
        }
        if (foundPart is not TPart templatePart)
        {
            throw new TemplatePartTypeMismatchException(partName, foundPart.GetType(), typeof(TPart));
        }
        return templatePart;
    }
    
    /// <param name="thisControl">A <see cref="Control"/> based on this control.</param>
    /// <param name="partName">The template part name to search for.</param>
    /// <returns><c>null</c> if no <see cref="FrameworkElement"/> with the given <paramref name="partName"/> was
    ///  found in the control's template, or if one was found but its type doesn't correspond to
    ///  <typeparamref name="TPart"/> or a derived type.</returns>
    public static TPart? TryGetTemplatePart<TPart>(this Control thisControl, string partName)
            where TPart : class
    {
        // Gives null both when the part is missing and when it has another type, so callers cannot
        // distinguish the two cases.
        return thisControl.Template.FindName(partName, thisControl) as TPart;
    }
}
