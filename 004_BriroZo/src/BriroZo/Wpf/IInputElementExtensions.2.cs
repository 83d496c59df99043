/*
 * Moves focus to an element, letting ISupportsFocusFirst implementations choose their own first
 * target. When post is set, the work is handed to Globals.Post instead of running immediately.
 */
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using System.Windows;

namespace BriroZo.Wpf;

public static class IInputElementExtensions
{
	public static void FocusFirst(this IInputElement inputElement, bool post = false)
	{
		if (post)
			Globals.Post(FocusFirstImplementation);
		else
			FocusFirstImplementation();

		void FocusFirstImplementation()
		{
			if (inputElement is ISupportsFocusFirst supportsFocusFirstObject)
				supportsFocusFirstObject.FocusFirst();
			else
				inputElement.Focus();
		}
	}
}
