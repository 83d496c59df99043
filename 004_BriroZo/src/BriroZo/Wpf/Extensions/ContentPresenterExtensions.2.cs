/*
 * Finds named elements in a ContentPresenter's content template, either demanding that the part
 * exists with the right type or returning null when it does not.
 */
using BriroZo.Wpf.Exceptions;

namespace BriroZo.Wpf.Extensions;

public static class ContentPresenterExtensions
{
	public static TPart GetRequiredContentTemplatePart<TPart>(
		this ContentPresenter thisContentPresenter,
		string partName
	) where TPart : class
	{
		object? controlProduct = thisContentPresenter.ContentTemplate.FindName(partName, thisContentPresenter);

		// A missing part and a part of the wrong type raise distinct exceptions, each naming the
		// part and the types involved.
		if (controlProduct is null)
			throw new RequiredTemplatePartMissingException(partName, typeof(TPart));

		if (controlProduct is not TPart requiredPart)
		{
			throw new TemplatePartTypeMismatchException(partName, controlProduct.GetType(), typeof(TPart));
		}

		return requiredPart;
	}

	public static TPart? TryGetContentTemplatePart<TPart>(
		this ContentPresenter thisContentPresenter,
		string partName
	) where TPart : class
	{
		object? controlProduct = thisContentPresenter.ContentTemplate.FindName(partName, thisContentPresenter);

		// Unlike the required form, a part of the wrong type yields null here, the same as a
		// missing one.
		return controlProduct as TPart;
	}
}
