/*
 * Lays children out in a grid with a fixed number of columns, filling each row left to right
 * before wrapping to the next. MeasureOverride stores column widths and row heights in the shared
 * layoutMetrics, and ArrangeOverride reads them back to place each child, so arranging depends on
 * the preceding measure pass having seen the same children. With a finite width every column gets
 * an equal share; with unbounded width each column grows to fit its widest child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

public class ColumnWrapPanel : Panel
{
	/// <summary>
	/// Sizes kept by the measure pass for the arrange pass; RowHeights gains one entry per row,
	/// whether the row is full or partial.
	/// </summary>
	private class LayoutMetrics
	{
		public int Rows => RowHeights.Count;

		public double[] ColumnWidths = new double[0];
		public List<double> RowHeights = new List<double>();
	}

	public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns), typeof(int), typeof(ColumnWrapPanel),
		new FrameworkPropertyMetadata(defaultValue: 1, flags: FrameworkPropertyMetadataOptions.AffectsMeasure), validateValueCallback: ValidateColumns);
	public static readonly DependencyProperty RowSpacingProperty = DependencyProperty.Register(nameof(RowSpacing), typeof(double), typeof(ColumnWrapPanel),
		new FrameworkPropertyMetadata(defaultValue: 0.0, flags: FrameworkPropertyMetadataOptions.AffectsMeasure));
	public static readonly DependencyProperty ColumnSpacingProperty = DependencyProperty.Register(nameof(ColumnSpacing), typeof(double), typeof(ColumnWrapPanel),
		new FrameworkPropertyMetadata(defaultValue: 0.0, flags: FrameworkPropertyMetadataOptions.AffectsMeasure));

	
	private LayoutMetrics layoutMetrics = new LayoutMetrics();

	/// <summary>
	/// Rejects zero or negative counts, so setting Columns to 0 throws rather than reaching the
	/// divisions and modulo by Columns in the layout code.
	/// </summary>
	private static bool ValidateColumns(object value) => (int)value > 0;
	public int Columns { get => (int)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
	public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
	public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

	private IEnumerable<FrameworkElement> ChildFrameworkElements => InternalChildren.OfType<FrameworkElement>();

	protected override Size MeasureOverride(Size availableSize)
	{
		bool hasWidth = !double.IsPositiveInfinity(availableSize.Width);
		// Example: width 300, 3 columns and spacing 15 give (300 - 30) / 3 = 90 per column;
		// spacing wider than the space clamps the width to 0.
		double columnWidth = (hasWidth ? Math.Max(0.0, (availableSize.Width - (ColumnSpacing * (Columns - 1))) / Columns) : 0.0);
		double childWidth = (hasWidth ? columnWidth : double.PositiveInfinity);
		layoutMetrics.RowHeights.Clear();
		layoutMetrics.ColumnWidths = new double[Columns].Initialize(columnWidth);

		int lastOrdinal = Columns - 1;
		double height = 0.0;

		int i = 0;
		int col = -1;
		foreach (FrameworkElement child in ChildFrameworkElements)
		{
			col = i % Columns;

			child.Measure(new Size(childWidth, double.PositiveInfinity));

			// Children here were measured with infinite width, so each column widens to the
			// largest desired width found in it.
			if (!hasWidth)
			{
				if (layoutMetrics.ColumnWidths[col] < child.DesiredSize.Width)
					layoutMetrics.ColumnWidths[col] = child.DesiredSize.Width;
			}
			
			if (height < child.DesiredSize.Height)
				height = child.DesiredSize.Height;

			// Once the last column of a row is filled, the tallest child in that row becomes the
			// row's height and the running maximum restarts.
			if (col == lastOrdinal)
			{
				layoutMetrics.RowHeights.Add(height);
				height = 0.0;
			}

			i++;
		}

		// Wrap back to the last row with a partial count
		if (col >= 0 && col != lastOrdinal)
			layoutMetrics.RowHeights.Add(height);

		// Spacing counts only between columns and between rows: 7 children in 3 columns make 3
		// rows and 2 row gaps.
		Size requiredSize = new Size(
			layoutMetrics.ColumnWidths.Sum() + (ColumnSpacing * (Columns - 1)),
			layoutMetrics.RowHeights.Sum() + (Math.Max(layoutMetrics.Rows - 1, 0) * RowSpacing)
		);

		return requiredSize;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		int i = 0;
		foreach (FrameworkElement child in ChildFrameworkElements)
		{
			int row = i / Columns;
			int col = i % Columns;

			// A child's x is the sum of the earlier columns' widths plus one spacing per earlier
			// column; y is worked out the same way over rows.
			Rect childBounds = new Rect(
				layoutMetrics.ColumnWidths.Take(col).Sum() + (col * ColumnSpacing),
				layoutMetrics.RowHeights.Take(row).Sum() + (row * RowSpacing),
				layoutMetrics.ColumnWidths[col],
				layoutMetrics.RowHeights[row]
			);
			child.Arrange(childBounds);

			i++;
		}

		return finalSize;
	}
}
