using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
///     Represents a panel that arranges its child elements into a specified number of columns with configurable gutter
///     width and row spacing.
/// </summary>
/// <remarks>
///     The GutterWidth and RowSpacing properties guarantee a minimum value of zero. If
///     these properties are set to a negative value, they will be automatically coerced to zero.
/// </remarks>
public class ColumnsPanel : Panel
{
    public static readonly DependencyProperty ColumnsProperty =
        DependencyProperty.Register(
            "Columns",
            typeof(int),
            typeof(ColumnsPanel),
            new FrameworkPropertyMetadata(
                1,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                propertyChangedCallback: null,
                CoerceColumns));

    /// <summary>
    ///     Identifies the GutterWidth dependency property, which determines the width of the gutter between columns.
    /// </summary>
    /// <remarks>
    ///     Use this property to customize the spacing between columns in the ColumnsPanel
    ///     control. The value is coerced to ensure it is not negative.
    /// </remarks>
    public static readonly DependencyProperty GutterWidthProperty =
        DependencyProperty.Register(
            "GutterWidth",
            typeof(double),
            typeof(ColumnsPanel),
            new FrameworkPropertyMetadata(
                0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                propertyChangedCallback: null,
                CoerceGutterWidth));

    public static readonly DependencyProperty RowSpacingProperty =
        DependencyProperty.Register(
            "RowSpacing",
            typeof(double),
            typeof(ColumnsPanel),
            new FrameworkPropertyMetadata(
                0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                propertyChangedCallback: null,
                CoerceRowSpacing));

    /// <summary>
    ///     Gets or sets the number of columns in the grid layout.
    /// </summary>
    public int Columns
    {
        get => (int)GetValue(ColumnsProperty);
        set => SetValue(ColumnsProperty, value);
    }

    private static object CoerceColumns(DependencyObject d, object baseValue)
    {
        var requestedColumns = (int)baseValue;
        // Coercing to at least 1 keeps the divisions and modulo by Columns below from ever using
        // zero.
        return Math.Max(1, requestedColumns);
    }

    /// <summary>
    ///     Gets or sets the width, in device-independent units, of the gutter between columns.
    /// </summary>
    /// <remarks>
    ///     The gutter width defines the horizontal space between each column in the grid layout. 
    ///     Setting a negative value will automatically set the gutter width to zero.
    /// </remarks>
    public double GutterWidth
    {
        get => (double)GetValue(GutterWidthProperty);
        set => SetValue(GutterWidthProperty, value);
    }

    private static object CoerceGutterWidth(DependencyObject d, object baseValue)
    {
        var requestedWidth = (double)baseValue;
        // Coerced to at least zero so the gutter allowance can never widen the columns.
        return Math.Max(0, requestedWidth);
    }

    /// <summary>
    ///     Gets or sets the spacing, in device-independent pixels, between consecutive rows in the layout.
    /// </summary>
    public double RowSpacing
    {
        get => (double)GetValue(RowSpacingProperty);
        set => SetValue(RowSpacingProperty, value);
    }

    private static object CoerceRowSpacing(DependencyObject d, object baseValue)
    {
        var requestedSpacing = (double)baseValue;
        return Math.Max(0, requestedSpacing);
    }

    private List<UIElement> GetRelaventChildren()
    {
        return Children
            .OfType<UIElement>()
            .Where(child => child.Visibility != Visibility.Collapsed)
            .ToList();
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        var children = GetRelaventChildren();

        if (children.Count == 0) return Size.Empty;

        var maxWidth = 0d;
        var gutterAllowance = (Columns - 1) * GutterWidth;
        // With 3 columns, GutterWidth 10 and width 320, the allowance is 20 and each column is 100
        // wide.
        var columnWidth = (availableSize.Width - gutterAllowance) / Columns;
        // Gutters wider than the available width would give a negative column width, so children
        // get zero instead.
        columnWidth = columnWidth < 0 ? 0 : columnWidth;
        // Infinite height lets each child report its natural height, and the tallest in a row sets
        // that row's height.
        var measurementSize = new Size(columnWidth, double.PositiveInfinity);

        //  Measure all desired widths
        foreach (UIElement child in children)
        {
            child.Measure(measurementSize);
            maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
        }

        var gridHeight = 0d;
        var currentRowHeight = 0d;

        //  Measure all desired heights
        for (var childIndex = 0; childIndex < children.Count; childIndex++)
        {
            var currentChild = children[childIndex];
            // With 3 columns, child index 4 lands in column 1 of the second row.
            var currentColumn = childIndex % Columns;
            var firstItemInRow = currentColumn == 0;
            var lastItemInRow = currentColumn == Columns - 1;
            var isLastItem = childIndex == children.Count - 1;

            if (firstItemInRow) currentRowHeight = 0;

            currentRowHeight = Math.Max(currentRowHeight, currentChild.DesiredSize.Height);

            // A row closes at its last column or at the final child, so a partly filled last row
            // still adds its height.
            if (lastItemInRow || isLastItem)
            {
                gridHeight += currentRowHeight;
                // Spacing goes only between rows, never below the last one.
                if (!isLastItem) gridHeight += RowSpacing;
            }
        }

        // With unbounded width, the panel asks for the widest child in every column plus the
        // gutters. A widest child of 80 with 3 columns and gutter 10 gives 260. Otherwise it takes
        // the full available width.
        var finalWidth = double.IsPositiveInfinity(availableSize.Width)
            ? maxWidth * Columns + gutterAllowance
            : availableSize.Width;
        return new Size(finalWidth, gridHeight);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var children = GetRelaventChildren();

        if (children.Count == 0) return finalSize;

        var gutterAllowance = (Columns - 1) * GutterWidth;
        var columnWidth = (finalSize.Width - gutterAllowance) / Columns;
        columnWidth = columnWidth < 0 ? 0 : columnWidth;
        // Rounds up so a partial last row counts, e.g. 7 children in 3 columns make 3 rows.
        var rows = (int)Math.Ceiling(children.Count / (double)Columns);
        var heightRows = new double[rows];

        //  Pre-compute the row heights for each row.
        for (var row = 0; row < rows; row++)
        {
            var maxRowHeight = 0d;
            for (var column = 0; column < Columns; column++)
            {
                var childIndex = row * Columns + column;
                if (childIndex >= children.Count) break;
                // Uses DesiredSize from the measure pass, so arrange depends on measure having run
                // first.
                maxRowHeight = Math.Max(maxRowHeight, children[childIndex].DesiredSize.Height);
            }

            heightRows[row] = maxRowHeight;
        }

        //  Build the grid, top-down, left-right.
        var currentY = 0d;
        for (var row = 0; row < rows; row++)
        {
            var currentX = 0d;
            for (var column = 0; column < Columns; column++)
            {
                var childIndex = row * Columns + column;
                // The last row may be partly filled, so the loop stops at the final child.
                if (childIndex >= children.Count) break;
                var child = children[childIndex];
                // Every cell in a row gets that row's height, so shorter items are offered the
                // tallest item's height.
                var targetRect = new Rect(currentX, currentY, columnWidth, heightRows[row]);
                child.Arrange(targetRect);
                currentX += columnWidth + GutterWidth;
            }

            currentY += heightRows[row] + RowSpacing;
        }

        return finalSize;
    }
}
