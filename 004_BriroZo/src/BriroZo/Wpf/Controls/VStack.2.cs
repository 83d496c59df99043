namespace BriroZo.Wpf.Controls;

// Place child elements vertically
// Note: Temporarily use Panel, until we complete test code to consider why the WPF variant doesn't work similar to the original UWP counterpart
public class VStack : Panel
{
	#region Dependency properties

	/* Alignment options */
	public enum ChildHorizontalAlignmentEnum
	{
		Left,
		Center,
		Right,
		Stretch
	}

	public static readonly DependencyProperty ChildSpacingProperty = DependencyProperty.Register(nameof(ChildSpacing), typeof(double), typeof(VStack), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsParentMeasure));

	public static readonly DependencyProperty ChildHorizontalAlignmentProperty = DependencyProperty.Register(nameof(ChildHorizontalAlignment), typeof(ChildHorizontalAlignmentEnum), typeof(VStack), new FrameworkPropertyMetadata(ChildHorizontalAlignmentEnum.Stretch, FrameworkPropertyMetadataOptions.AffectsArrange));

	[TypeConverter(typeof(LengthConverter))]
	public double ChildSpacing
	{
		get => (double)this.GetValue(ChildSpacingProperty);
		set => this.SetValue(ChildSpacingProperty, value);
	}

	public ChildHorizontalAlignmentEnum ChildHorizontalAlignment
	{
		get => (ChildHorizontalAlignmentEnum)this.GetValue(ChildHorizontalAlignmentProperty);
		set => this.SetValue(ChildHorizontalAlignmentProperty, value);
	}

	#endregion Dependency properties
	#region Attached properties
	#endregion Attached properties
	#region Fields
	#endregion Fields
	#region Properties

	/// <summary>
	/// Collapsed children take no space and no spacing slot; Hidden children still do.
	/// </summary>
	private IEnumerable<UIElement> RelevantChildren => this.Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed);

	#endregion Properties
	#region Events
	#endregion Events
	#region Constructors
	#endregion Constructors
	#region EventHandlers
	#endregion EventHandlers
	#region Methods

	protected override Size MeasureOverride(Size availableSize)
	{
		var relevantChildren = this.RelevantChildren.NullIfEmpty();

		if (relevantChildren is null)
			return Size.Empty;

		var stackChildMeasuredSize = new Size(0.0, 0.0);
		// Children may be as tall as they like but are limited to the panel's width.
		var passAvailableSize      = new Size(availableSize.Width, double.PositiveInfinity);

		foreach (UIElement child in relevantChildren)
		{
			child.Measure(passAvailableSize);

			stackChildMeasuredSize.Width  =  Math.Max(stackChildMeasuredSize.Width, child.DesiredSize.Width);
			// Spacing is added after every child, including the last, and removed once after the
			// loop.
			stackChildMeasuredSize.Height += child.DesiredSize.Height + this.ChildSpacing;
		}

		// We always over-add child spacing, subtract last amount
		stackChildMeasuredSize.Height -= this.ChildSpacing;

		return stackChildMeasuredSize;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		var relevantChildren = this.RelevantChildren.ToList().NullIfEmpty();

		if (relevantChildren is null)
			return Size.Empty;

		// Height is accumulated from the children and then extended to the offered height if that
		// is finite.
		var returnSize = new Size(finalSize.Width, 0); // Return only the size VStack occupies
		var childY     = 0.0;

		foreach (var child in relevantChildren)
		{
			// Outside Stretch a child never gets more width than it asked for, and never more than
			// the panel has.
			var clampedChildWidth = (this.ChildHorizontalAlignment == ChildHorizontalAlignmentEnum.Stretch) ? finalSize.Width
			                        : Math.Min(finalSize.Width, child.DesiredSize.Width);
			
			var childHorizontalAlignOffsetX = this.ChildHorizontalAlignment switch
			                                  {
				                                  ChildHorizontalAlignmentEnum.Left    => 0.0,
				                                  ChildHorizontalAlignmentEnum.Center  => (finalSize.Width - clampedChildWidth) / 2.0,
				                                  ChildHorizontalAlignmentEnum.Right   => (finalSize.Width - clampedChildWidth),
				                                  ChildHorizontalAlignmentEnum.Stretch => 0.0,
				                                  _                                    => throw new InvalidOperationException(),
			                                  };
			
			// Position vertically, but always allow the child take their own width, unless stretching out to full horizontal boundary
			var childRect = new Rect(x: childHorizontalAlignOffsetX,
			                         y: childY,
			                         width: clampedChildWidth,
			                         height: child.DesiredSize.Height);

			child.Arrange(childRect);

			returnSize.Height += childRect.Height + this.ChildSpacing;
			childY            += childRect.Height + this.ChildSpacing;
		}

		returnSize.Height -= this.ChildSpacing;   // Subtract last (since we always over add)

		// We must always return the full inbound available height - so stacked elements don't trigger sizing or rendering bugs
		if (!double.IsPositiveInfinity(finalSize.Height) && (returnSize.Height < finalSize.Height))
			returnSize.Height = finalSize.Height;

		return returnSize;
	}

	#endregion Methods
}
