using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// A <see cref="Panel"/> that arranges its <see cref="UIElement"/> children into columns using the heights of the
/// <see cref="UIElement"/> children as its rows.
/// </summary>
public class ColumnsPanel : Panel
{
	/// <summary>
	/// Identifies the <see cref="Columns"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
		nameof(Columns),
		typeof(int),
		typeof(ColumnsPanel),
		new FrameworkPropertyMetadata(
			defaultValue: 1,
			flags: FrameworkPropertyMetadataOptions.AffectsMeasure,
			propertyChangedCallback: null,
			coerceValueCallback: CoerceColumns
		)
	);

	/// <summary>
	/// Identifies the <see cref="GutterWidth"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty GutterWidthProperty = DependencyProperty.Register(
		nameof(GutterWidth),
		typeof(double),
		typeof(ColumnsPanel),
		new FrameworkPropertyMetadata(
			defaultValue: 0.0,
			flags: FrameworkPropertyMetadataOptions.AffectsMeasure,
			propertyChangedCallback: null,
			coerceValueCallback: CoerceGutterWidth
		)
	);

	/// <summary>
	/// Identifies the <see cref="RowSpacing"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty RowSpacingProperty = DependencyProperty.Register(
		nameof(RowSpacing),
		typeof(double),
		typeof(ColumnsPanel),
		new FrameworkPropertyMetadata(
			defaultValue: 0.0,
			flags: FrameworkPropertyMetadataOptions.AffectsMeasure,
			propertyChangedCallback: null,
			coerceValueCallback: CoerceRowSpacing
		)
	);


	/// <summary>
	/// Clamping to at least 1 keeps the division by Columns and the i % Columns in layout from ever
	/// using zero; 0 or a negative value lays out as a single column.
	/// </summary>
	private static object CoerceColumns(DependencyObject d, object baseValue)
	{
		int columns = (int)baseValue;

		return Math.Max(1, columns);
	}

	/// <summary>
	/// Gets or sets the number of columns in the layout.
	/// </summary>
	/// <remarks>
	/// If there are more elements than columns, then there will be additional rows.
	/// </remarks>
	public int Columns
	{
		get => (int)GetValue(ColumnsProperty);
		set => SetValue(ColumnsProperty, value);
	}

	/// <summary>
	/// Negative gutters are clamped to 0, so the column width formula can never grow past
	/// availableSize.Width / Columns.
	/// </summary>
	private static object CoerceGutterWidth(DependencyObject d, object baseValue)
	{
		double gutterWidth = (double)baseValue;

		return Math.Max(0, gutterWidth);
	}

	/// <summary>
	/// Gets or sets the width of the empty space between 2 adjacent columns.
	/// </summary>
	public double GutterWidth
	{
		get => (double)GetValue(GutterWidthProperty);
		set => SetValue(GutterWidthProperty, value);
	}

	/// <summary>
	/// Negative row spacing is clamped to 0, so rows never overlap.
	/// </summary>
	private static object CoerceRowSpacing(DependencyObject d, object baseValue)
	{
		double rowSpacing = (double)baseValue;

		return Math.Max(0, rowSpacing);
	}

	/// <summary>
	/// Gets or sets the height of the empty space between 2 adjacent rows.
	/// </summary>
	public double RowSpacing
	{
		get => (double)GetValue(RowSpacingProperty);
		set => SetValue(RowSpacingProperty, value);
	}

	private List<UIElement> GetRelaventChildren()
	{
		return Children.OfType<UIElement>()
					   .Where(child => child.Visibility != Visibility.Collapsed)
					   .ToList();
	}

	/// <summary>
	/// Every column gets an equal share of the width after the gutters. For example, width 320, 3
	/// columns and gutter 10 give (320 - 20) / 3 = 100 per column. Each row is as tall as its
	/// tallest child.
	/// </summary>
	protected override Size MeasureOverride(Size availableSize)
	{
		// If there are no relavent children, just return an empty size
		if (GetRelaventChildren().Count == 0)
			return Size.Empty;

		// Calculate the width of each column have if the available width is filled up by the gutters
		double gutterWidthTotal = (Columns - 1) * GutterWidth;
		double columnWidth = (availableSize.Width - gutterWidthTotal) / Columns;
		// Gutters wider than the available space would make this negative, so it is floored at 0
		// before being passed to Measure.
		columnWidth = Math.Max(0.0, columnWidth);

		// Find the maximum width
		double maxWidth = 0.0;
		// Children get the column width but unbounded height, so each reports its natural height
		// for that width.
		Size requestedSize = new Size(columnWidth, double.PositiveInfinity);
		foreach (UIElement child in Children)
		{
			child.Measure(requestedSize);
			maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
		}

		List<UIElement> children = GetRelaventChildren();
		double totalHeight = 0.0;
		double maxRow = 0.0;
		for (int i = 0; i < children.Count; i++)
		{
			UIElement child = children[i];

			int col = i % Columns;
			bool isFirstColumn = (col == 0);
			bool isLastColumn = (col == Columns - 1);
			bool isLastOverall = (i == (children.Count - 1));

			// if we're at the beginning of a "row", then set maxRow to zero, reseting it so we can get the maximum height for **this** row
			if (isFirstColumn)
				maxRow = 0.0;
			maxRow = Math.Max(maxRow, child.DesiredSize.Height);
			// A row closes at its last column or at the last child. With 5 children and 2 columns,
			// the third row holds one child. Spacing is added only between rows, never after the
			// final one.
			if (isLastColumn || isLastOverall)
			{
				totalHeight += maxRow;
				if (!isLastOverall)
				{
					// This is not the last row, so we need to add the row spacing after it
					totalHeight += RowSpacing;
				}
			}
		}

		// If the width of this element can be infinite, that means that we can use all the space of the
		//	widest child element - since there could be any number of columns, instead of just the one
		//	that we already have, we need to add space for the gutters
		double width = (double.IsPositiveInfinity(availableSize.Width) ? (maxWidth * Columns) + gutterWidthTotal : availableSize.Width);

		return new Size(
			width,
			totalHeight
		);
	}

	/// <summary>
	/// This relies on DesiredSize from the latest measure pass. Every child is stretched to the
	/// full column width and its row's height, whatever width it asked for.
	/// </summary>
	protected override Size ArrangeOverride(Size finalSize)
	{
		if (Children.Count == 0)
			return finalSize;

		double gutterWidthTotal = (Columns - 1) * GutterWidth;
		double columnWidth = (finalSize.Width - gutterWidthTotal) / Columns;
		columnWidth = Math.Max(0.0, columnWidth);

		// Rounds up so a partial last row still gets a height. For example, 5 children in 2
		// columns give 3 rows.
		List<UIElement> children = GetRelaventChildren();
		int rows = (int)Math.Ceiling((double)children.Count / Columns);
		double[] rowHeights = new double[rows];
		
		for (int row = 0; row < rows; row++)
		{
			double maxH = 0.0;

			for (int col = 0; col < Columns; col++)
			{
				int index = row * Columns + col;
				if (index >= children.Count)
					break;

				maxH = Math.Max(maxH, children[index].DesiredSize.Height);
			}

			rowHeights[row] = maxH;
		}

		double startY = 0.0;
		for (int row = 0; row < rows; row++)
		{
			double startX = 0.0;

			for (int col = 0; col < Columns; col++)
			{
				int index = row * Columns + col;
				if (index >= children.Count)
					break;

				UIElement child = children[index];
				Rect rect = new Rect(
					startX,
					startY,
					columnWidth,
					rowHeights[row]
				);

				child.Arrange(rect);

				startX += columnWidth + GutterWidth;
			}

			startY += rowHeights[row] + RowSpacing;
		}

		return finalSize;
	}
}
