/*
 * Stacks visible children from top to bottom with ChildSpacing between them, mirroring HStack on
 * the other axis. Measuring offers each child the available width and unlimited height. The panel
 * then asks for the widest child's width and for the sum of the heights plus the gaps. Arranging
 * keeps each child's desired height and places it horizontally by ChildHorizontalAlignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

public class VStack : Panel
{
	public static readonly DependencyProperty ChildSpacingProperty = DependencyProperty.Register(
		nameof(ChildSpacing),
		typeof(double),
		typeof(VStack),
		new FrameworkPropertyMetadata(
			defaultValue: 0.0,
			flags: FrameworkPropertyMetadataOptions.AffectsMeasure
		)
	);

	public static readonly DependencyProperty ChildHorizontalAlignmentProperty = DependencyProperty.Register(
		nameof(ChildHorizontalAlignment),
		typeof(ChildHorizontalAlignmentEnum),
		typeof(VStack),
		new FrameworkPropertyMetadata(
			defaultValue: ChildHorizontalAlignmentEnum.Stretch,
			flags: FrameworkPropertyMetadataOptions.AffectsArrange
		)
	);


	[TypeConverter(typeof(LengthConverter))]
	public double ChildSpacing { get => (double)GetValue(ChildSpacingProperty); set => SetValue(ChildSpacingProperty, value); }
	public ChildHorizontalAlignmentEnum ChildHorizontalAlignment { get => (ChildHorizontalAlignmentEnum)GetValue(ChildHorizontalAlignmentProperty); set => SetValue(ChildHorizontalAlignmentProperty, value); }

	private IEnumerable<UIElement> RelevantChildren => this.Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed);


	protected override Size MeasureOverride(Size availableSize)
	{
		var children = RelevantChildren.NullIfEmpty();
		if (children == null)
			return Size.Empty;

		Size resultSize = new Size();
		Size childSize = new Size(availableSize.Width, double.PositiveInfinity);
		foreach (UIElement relevantChild in children)
		{
			relevantChild.Measure(childSize);
			resultSize.Width = Math.Max(resultSize.Width, relevantChild.DesiredSize.Width);
			// One spacing is added per child and the trailing one removed afterwards, so three
			// children of height 20 with spacing 5 need 75 - 5 = 70.
			resultSize.Height += relevantChild.DesiredSize.Height + ChildSpacing;
		}

		resultSize.Height -= ChildSpacing;
		return resultSize;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		var children = RelevantChildren.NullIfEmpty()?.ToList();
		if (children == null)
			return Size.Empty;

		Size resultSize = new Size(finalSize.Width, 0.0);
		double yPosition = 0.0;
		foreach (UIElement relevantChild in children)
		{
			// Stretch gives the child the whole arranged width; otherwise it gets its desired
			// width, no wider than the panel.
			double childWidth = (ChildHorizontalAlignment == ChildHorizontalAlignmentEnum.Stretch ? finalSize.Width : Math.Min(finalSize.Width, relevantChild.DesiredSize.Width));
			// Example: Right alignment with a width of 200 and a child of width 80 puts the child
			// at x = 120.
			double xPosition = ChildHorizontalAlignment switch
			{
				ChildHorizontalAlignmentEnum.Left    => 0.0,
				ChildHorizontalAlignmentEnum.Center  => (finalSize.Width - childWidth) / 2.0,
				ChildHorizontalAlignmentEnum.Right   => finalSize.Width - childWidth,
				ChildHorizontalAlignmentEnum.Stretch => 0.0,
				_                                    => 0.0
			};
			Rect childBounds = new Rect(xPosition, yPosition, childWidth, relevantChild.DesiredSize.Height);

			relevantChild.Arrange(childBounds);

			resultSize.Height += childBounds.Height + ChildSpacing;
			yPosition += childBounds.Height + ChildSpacing;
		}

		resultSize.Height -= ChildSpacing;
		// The reported height is raised to the arranged height when the children are shorter, and
		// the unused space stays below the last child.
		if (!double.IsPositiveInfinity(finalSize.Height) && resultSize.Height < finalSize.Height)
			resultSize.Height = finalSize.Height;

		return resultSize;
	}

	public enum ChildHorizontalAlignmentEnum
	{
		Left,
		Center,
		Right,
		Stretch
	}
}
