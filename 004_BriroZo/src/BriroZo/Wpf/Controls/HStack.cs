/*
 * Places visible children side by side from left to right, separated by ChildSpacing. Measuring
 * gives each child unlimited width and the panel's available height. The panel then asks for the
 * sum of the children's widths plus the gaps, and for the tallest child's height. Arranging keeps
 * each child's desired width and sizes and positions it vertically according to
 * ChildVerticalAlignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// A <see cref="Panel"/> that arranges its <see cref="UIElement"/> children into a horizontal row.
/// </summary>
public class HStack : Panel
{
	/// <summary>Identifies the <see cref="ChildSpacing"/> dependency property</summary>
	public static readonly DependencyProperty ChildSpacingProperty = DependencyProperty.Register(
		nameof(ChildSpacing),
		typeof(double),
		typeof(HStack),
		new FrameworkPropertyMetadata(
			defaultValue: 0.0,
			flags: FrameworkPropertyMetadataOptions.AffectsMeasure
		)
	);

	/// <summary>Identifies the <see cref="ChildVerticalAlignment"/> dependency property.</summary>
	public static readonly DependencyProperty ChildVerticalAlignmentProperty = DependencyProperty.Register(
		nameof(ChildVerticalAlignment),
		typeof(ChildVerticalAlignmentEnum),
		typeof(HStack),
		new FrameworkPropertyMetadata(
			defaultValue: ChildVerticalAlignmentEnum.Stretch,
			flags: FrameworkPropertyMetadataOptions.AffectsArrange
		)
	);


	/// <summary>
	/// Controls horizontal space between child <see cref="UIElement">UI elements</see>
	/// </summary>
	[TypeConverter(typeof(LengthConverter))]
	public double ChildSpacing { get => (double)GetValue(ChildSpacingProperty); set => SetValue(ChildSpacingProperty, value); }
	/// <summary>Controls where child <see cref="UIElement">UI elements</see> will be aligned vertically</summary>
	public ChildVerticalAlignmentEnum ChildVerticalAlignment { get => (ChildVerticalAlignmentEnum)GetValue(ChildVerticalAlignmentProperty); set => SetValue(ChildVerticalAlignmentProperty, value); }

	/// <summary>
	/// Collapsed children are skipped in both passes, so they take no space and add no spacing.
	/// </summary>
	private IEnumerable<UIElement> RelevantChildren => this.Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed);

	protected override Size MeasureOverride(Size availableSize)
	{
		var children = RelevantChildren.NullIfEmpty();
		if (children == null)
			return Size.Empty;

		Size resultSize = new Size();
		Size childSize = new Size(double.PositiveInfinity, availableSize.Height);
		foreach (UIElement relevantChild in children)
		{
			relevantChild.Measure(childSize);
			// Spacing is added after every child and the surplus one is removed below: widths 40
			// and 60 with spacing 10 give 40 + 10 + 60 + 10 - 10 = 110.
			resultSize.Width += relevantChild.DesiredSize.Width + ChildSpacing;
			resultSize.Height = Math.Max(resultSize.Height, relevantChild.DesiredSize.Height);
		}

		resultSize.Width -= ChildSpacing;
		return resultSize;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		var children = RelevantChildren.NullIfEmpty()?.ToList();
		if (children == null)
			return Size.Empty;

		Size resultSize = new(0.0, finalSize.Height);
		double xPosition = 0.0;
		foreach (UIElement relevantChild in children)
		{
			// Stretch fills the full arranged height; the other alignments keep the child's
			// desired height, capped at the available height.
			double childHeight = (ChildVerticalAlignment == ChildVerticalAlignmentEnum.Stretch ? finalSize.Height : Math.Min(finalSize.Height, relevantChild.DesiredSize.Height));
			// Example: Center with a height of 50 and a child of height 20 gives y = (50 - 20) / 2
			// = 15, while Bottom would give 30.
			double yPosition = ChildVerticalAlignment switch
			{
				ChildVerticalAlignmentEnum.Top => 0.0,
				ChildVerticalAlignmentEnum.Center => (finalSize.Height - childHeight) / 2.0,
				ChildVerticalAlignmentEnum.Bottom => finalSize.Height - childHeight,
				ChildVerticalAlignmentEnum.Stretch => 0.0,
				_                                 => 0.0
			};
			Rect childBounds = new Rect(xPosition, yPosition, relevantChild.DesiredSize.Width, childHeight);

			relevantChild.Arrange(childBounds);

			resultSize.Width += childBounds.Width + ChildSpacing;
			xPosition += childBounds.Width + ChildSpacing;
		}

		resultSize.Width -= ChildSpacing;
		// The reported width grows to the arranged width when the row is narrower, leaving the
		// extra space empty to the right of the last child.
		if (!double.IsPositiveInfinity(finalSize.Width) && resultSize.Width < finalSize.Width)
			resultSize.Width = finalSize.Width;

		return resultSize;
	}
	public enum ChildVerticalAlignmentEnum
	{
		Top,
		Center,
		Bottom,
		Stretch
	}
}
