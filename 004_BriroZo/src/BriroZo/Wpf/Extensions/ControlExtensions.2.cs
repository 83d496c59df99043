/*
 * Fetches named parts from a control's own template: the required form throws when the part is
 * absent or of the wrong type, and the try form returns null in both cases.
 */
using BriroZo.Wpf.Exceptions;

namespace BriroZo.Wpf.Extensions;

public static class ControlExtensions
{
	public static TPart GetRequiredTemplatePart<TPart>(this Control control, string partName) where TPart : class
	{
		object? controlProduct = control.Template.FindName(partName, control);

		if (controlProduct is null)
			throw new RequiredTemplatePartMissingException(partName, typeof(TPart));

		// Example: asking for a Button when the part is a TextBox throws the mismatch exception
		// rather than returning null.
		if (controlProduct is not TPart requiredPart)
		{
			throw new TemplatePartTypeMismatchException(partName, controlProduct.GetType(), typeof(TPart));
		}

		return requiredPart;
	}

	public static TPart? TryGetTemplatePart<TPart>(this Control thisControl, string partName) where TPart : class
	{
		object? controlProduct = thisControl.Template.FindName(partName, thisControl);

		return controlProduct as TPart;
	}
}
