/*
 * Moves focus to an input element, using its own FocusFirst when it implements
 * ISupportsFocusFirst; the work runs at once or is handed to Globals.Post.
 */
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using System.Windows;

namespace BriroZo.Wpf;

public static class IInputElementExtensions
{
    public static void FocusFirst(this IInputElement inputElement, bool post = false)
    {
        var action = () =>
        {
            if (inputElement is ISupportsFocusFirst supportsFocusFirst)
            {
                supportsFocusFirst.FocusFirst();
                // Returning here skips the plain Focus call on the element.
                return;
            }
            inputElement.Focus();
        };
        if (post)
        {
            Globals.Post(action);
            return;
        }

        action();
    }
}
