using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Exceptions;

namespace BriroZo.Wpf.Extensions;

/// <summary>
/// Looks up named parts in a ContentPresenter's ContentTemplate rather than a control template.
/// </summary>
public static class ContentPresenterExtensions
{
    /// <param name="thisContentPresenter">A <see cref="ContentPresenter"/> based on this control.</param>
    /// <param name="partName">The template part name to search for.</param>
    /// <exception cref="RequiredTemplatePartMissingException">No <see cref="FrameworkElement"/> with the
    ///  given <paramref name="partName"/> was found in the control's template.</exception>
    /// <exception cref="TemplatePartTypeMismatchException">A <see cref="FrameworkElement"/> with the given
    ///  <paramref name="partName"/> was found in the control's template, but its type doesn't correspond
    ///  to <typeparamref name="TPart"/> or a derived type.</exception>
    public static TPart GetRequiredContentTemplatePart<TPart>(this ContentPresenter thisContentPresenter, string partName)
            where TPart : class
    {
        // The name is resolved in ContentTemplate, with the presenter acting as the templated
        // parent.
        var foundPart = thisContentPresenter.ContentTemplate.FindName(partName, thisContentPresenter);
        // A missing part and a part of the wrong type throw different exceptions, so a caller can
        // tell an incomplete template from a mistyped one.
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
    
    /// <param name="thisContentPresenter">A <see cref="ContentPresenter"/> based on this control.</param>
    /// <param name="partName">The template part name to search for.</param>
    /// <returns><c>null</c> if no <see cref="FrameworkElement"/> with the given <paramref name="partName"/> was
    ///  found in the control's template, or if one was found but its type doesn't correspond to
    ///  <typeparamref name="TPart"/> or a derived type.</returns>
    public static TPart? TryGetContentTemplatePart<TPart>(this ContentPresenter thisContentPresenter, string partName)
            where TPart : class
    {
        // Unlike the required variant, a missing part and a mistyped part both yield null and
        // cannot be told apart.
        return thisContentPresenter.ContentTemplate.FindName(partName, thisContentPresenter) as TPart;
    }
}
