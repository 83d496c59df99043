/*
 * Removes all adorners attached to one element from an adorner layer. When the layer reports none,
 * the lookup yields null and the call returns without changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace BriroZo.Wpf;

public static class AdornerLayerExtensions
{
	public static void RemoveAdorners(this AdornerLayer adornerLayer, System.Windows.UIElement element)
	{
		System.Windows.Documents.Adorner[]? adornersArray = adornerLayer.GetAdorners(element);
		List<System.Windows.Documents.Adorner>? adorners = adornersArray?.ToList();

		if (adorners is null)
			return;

		foreach (System.Windows.Documents.Adorner adorner in adorners)
			adornerLayer.Remove(adorner);
	}
}
