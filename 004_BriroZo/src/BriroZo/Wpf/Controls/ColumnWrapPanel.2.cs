namespace BriroZo.Wpf.Controls;

// Wraps child UIElements into a given number of columns; similar to StackPanel Orientation=Vertical, but with a two-dimensional wrap
// This is essentially half of the WrapPanel class, featuring only the top-level container layout logic, with everything else removed
public class ColumnWrapPanel : Panel
{
	#region Internals

	/// <summary>
	/// Filled by MeasureOverride and read by ArrangeOverride, so arrange is only valid after a
	/// measure with the same children and Columns.
	/// </summary>
	private class LayoutMetrics
	{
		public int             Rows         => this.RowHeights.Count;

		/// <summary>
		/// One entry per column; with bounded width every entry holds the equal share, otherwise
		/// the widest child seen in that column.
		/// </summary>
		public double[]   ColumnWidths = [];
		/// <summary>
		/// One entry per row, holding the tallest child's desired height in that row.
		/// </summary>
		public List<double> RowHeights   = [];
	}

	#endregion Internals
	#region Dependency properties

	/// <summary>
	/// Columns is used as a divisor and array length, so zero or negative values are rejected at
	/// registration.
	/// </summary>
	private static bool ValidateColumns(object value)
	{
		var columns = (int)value;

		return columns > 0;
	}

	public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns), typeof(int), typeof(ColumnWrapPanel), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsMeasure), ValidateColumns);

	public int Columns
	{
		get => (int)this.GetValue(ColumnsProperty);
		set => this.SetValue(ColumnsProperty, value);
	}

	public static readonly DependencyProperty RowSpacingProperty = DependencyProperty.Register(nameof(RowSpacing), typeof(double), typeof(ColumnWrapPanel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

	public double RowSpacing
	{
		get => (double)this.GetValue(RowSpacingProperty);
		set => this.SetValue(RowSpacingProperty, value);
	}

	public static readonly DependencyProperty ColumnSpacingProperty = DependencyProperty.Register(nameof(ColumnSpacing), typeof(double), typeof(ColumnWrapPanel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

	public double ColumnSpacing
	{
		get => (double)this.GetValue(ColumnSpacingProperty);
		set => this.SetValue(ColumnSpacingProperty, value);
	}

	#endregion Dependency properties
	#region Attached properties
	#endregion Attached properties
	#region Fields

	private LayoutMetrics layoutMetrics = new();

	#endregion Fields
	#region Properties

	// Return child elements as FrameworkElements
	private IEnumerable<FrameworkElement> ChildFrameworkElements => this.InternalChildren.OfType<FrameworkElement>();

	#endregion Properties
	#region Events
	#endregion Events
	#region Constructors

	public ColumnWrapPanel()
	{
	}

	#endregion Constructors
	#region EventHandlers
	#endregion EventHandlers
	#region Methods

	protected override Size MeasureOverride(Size availableSize)
	{
		var hasWidthConstraint = !double.IsPositiveInfinity(availableSize.Width);

		// On our first measure pass, we force our children to give us their 'desired' size (most do - WrappingTextBlock does not)
		// This is allowed because we don't know how big our columns are yet, allowing us to measure said columns
		var columnWidthConstrainToChild = hasWidthConstraint ? Math.Max((availableSize.Width - (this.ColumnSpacing * (this.Columns - 1))) / this.Columns, 0.0) : 0.0;
		var passSizeToChild             = hasWidthConstraint ? columnWidthConstrainToChild : double.PositiveInfinity;

		this.layoutMetrics.RowHeights.Clear();
		// Every column starts at the equal share, or at zero when width is unbounded so the widest
		// child can grow it.
		this.layoutMetrics.ColumnWidths = new double[this.Columns].Initialize(columnWidthConstrainToChild);
		var lastColumn      = this.Columns - 1;
		var currentRowWidth = 0.0;

		/* Measure initial pass
		 * Use column width of (availableSize.Width - (columnSpacing * (this.Columns - 1))) / Columns, since we know
		 * the full width, then measure every single child to determine row heights and column sizes or widths
		 */
		var count = 0;
		// Stays -1 when there are no children, which keeps the trailing-row step below from adding
		// an empty row.
		var c     = -1;
		foreach (var childElement in this.ChildFrameworkElements)
		{
			c = count % this.Columns;

			// Definitely allow to be infinitely tall
			var sizeToFit = new Size(passSizeToChild, double.PositiveInfinity);

			// First measure pass, direct child to their desired size
			childElement.Measure(sizeToFit);

			/* Column widths:
			 * If width is unbounded, we can't determine column width well yet; therefore, do this in a second pass
			 * Otherwise, do it here
			 * If our current child exceeds the width of the column...
			 * ...and subsequent children (if any) fills the row uniformly, then our assigned columns should all be equal
			 * (to availableSize.Width - (columnSpacing * (Columns - 1))) / Columns). To do this, we run the first
			 * column measurement pass 
			 */
			if (!hasWidthConstraint)
			{
				if (this.layoutMetrics.ColumnWidths[c] < childElement.DesiredSize.Width)
					this.layoutMetrics.ColumnWidths[c] = childElement.DesiredSize.Width;
			}

			// Despite its name this tracks the tallest child in the current row, not a width.
			if (currentRowWidth < childElement.DesiredSize.Height)
				currentRowWidth = childElement.DesiredSize.Height;

			// Last column, so stash new row
			if (c == lastColumn)
			{
				this.layoutMetrics.RowHeights.Add(currentRowWidth);
				currentRowWidth = 0.0;
			}

			count++;
		}

		// Check if our last child definitely didn't end on the last column
		if ((c >= 0) && (c != lastColumn))
		{
			// Add all trailing children 
			this.layoutMetrics.RowHeights.Add(currentRowWidth);
		}

		// An empty panel still reports the column widths plus spacing as its width, and zero
		// height.
		var size = new Size(this.layoutMetrics.ColumnWidths.Sum() + (this.ColumnSpacing * (this.Columns - 1)),
		                    this.layoutMetrics.RowHeights.Sum() + (Math.Max(this.layoutMetrics.Rows - 1, 0) * this.RowSpacing));

		return size;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		var count = 0;
		foreach (var childElement in this.ChildFrameworkElements)
		{
			// Children fill left to right, then wrap; child 7 with 3 columns lands in row 2,
			// column 1.
			var r = count / this.Columns;
			var c = count % this.Columns;

			// Offsets are recomputed per child by summing the earlier columns and rows, so
			// arranging is quadratic in child count.
			var rect = new Rect(this.layoutMetrics.ColumnWidths.Take(c).Sum() + (c * this.ColumnSpacing),
			                    this.layoutMetrics.RowHeights.Take(r).Sum()   + (r * this.RowSpacing),
			                    this.layoutMetrics.ColumnWidths[c],
			                    this.layoutMetrics.RowHeights[r]);

			childElement.Arrange(rect);

			count++;
		}

		return finalSize;
	}

	#endregion Methods
}
