/*
 * Layers all visible children on top of one another in a single shared area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// An advanced, alignable <see cref="Panel"/> that arranges its <see cref="UIElement"/> children into
/// overlapping layers.
/// </summary>
public class ZStack : Panel
{
	private IEnumerable<UIElement> RelevantChildren => this.Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed);

	/// <summary>
	/// Each child is offered the full available size, and the panel asks for the largest width and
	/// the largest height among them, which may come from different children.
	/// </summary>
	protected override Size MeasureOverride(Size availableSize)
	{
		Size resultSize = new Size();
		foreach (UIElement relevantChild in RelevantChildren)
		{
			relevantChild.Measure(availableSize);
			resultSize.Width = Math.Max(resultSize.Width, relevantChild.DesiredSize.Width);
			resultSize.Height = Math.Max(resultSize.Height, relevantChild.DesiredSize.Height);
		}

		return resultSize;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		// Every child receives the same rectangle covering the whole arranged area, and each
		// child's own alignment settings decide where it sits inside it.
		Rect viewportRect = new Rect(finalSize);
		foreach (UIElement relevantChild in RelevantChildren)
			relevantChild.Arrange(viewportRect);

		return finalSize;
	}
}
