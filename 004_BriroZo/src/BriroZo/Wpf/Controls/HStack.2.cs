namespace BriroZo.Wpf.Controls;

// Place child elements horizontall
// Note: Temporarily use Panel, until we complete test code to consider why the WPF variant doesn't work similar to original UWP counterpart
public class HStack : Panel
{
	#region Dependency properties

	/* Alignment options */
	public enum ChildVerticalAlignmentEnum
	{
		Top,
		Center,
		Bottom,
		Stretch
	}

	public static readonly DependencyProperty ChildSpacingProperty = DependencyProperty.Register(nameof(ChildSpacing), typeof(double), typeof(HStack), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsParentMeasure));

	public static readonly DependencyProperty ChildVerticalAlignmentProperty = DependencyProperty.Register(nameof(ChildVerticalAlignment), typeof(ChildVerticalAlignmentEnum), typeof(HStack), new FrameworkPropertyMetadata(ChildVerticalAlignmentEnum.Stretch, FrameworkPropertyMetadataOptions.AffectsArrange));

	[TypeConverter(typeof(LengthConverter))]
	public double ChildSpacing
	{
		get => (double)this.GetValue(ChildSpacingProperty);
		set => this.SetValue(ChildSpacingProperty, value);
	}

	public ChildVerticalAlignmentEnum ChildVerticalAlignment
	{
		get => (ChildVerticalAlignmentEnum)this.GetValue(ChildVerticalAlignmentProperty);
		set => this.SetValue(ChildVerticalAlignmentProperty, value);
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
		// Children may be as wide as they like but are limited to the panel's height.
		var passAvailableSize      = new Size(double.PositiveInfinity, availableSize.Height);

		foreach (UIElement child in relevantChildren)
		{
			child.Measure(passAvailableSize);
			// Spacing is added after every child, including the last, and removed once after the
			// loop.
			stackChildMeasuredSize.Width  += child.DesiredSize.Width + this.ChildSpacing;
			stackChildMeasuredSize.Height =  Math.Max(stackChildMeasuredSize.Height, child.DesiredSize.Height);
		}

		// We always over-add child spacing, subtract last amount
		stackChildMeasuredSize.Width -= this.ChildSpacing;
		return stackChildMeasuredSize;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		var relevantChildren = this.RelevantChildren.ToList().NullIfEmpty();

		if (relevantChildren is null)
			return Size.Empty;

		// Width is accumulated from the children and then widened to the offered width if that is
		// finite.
		var returnSize = new Size(0, finalSize.Height);   // Return only the size HStack occupies
		var childX     = 0.0;

		foreach (var child in relevantChildren)
		{
			// Outside Stretch a child never gets more height than it asked for, and never more
			// than the panel has.
			var clampedChildHeight = (this.ChildVerticalAlignment == ChildVerticalAlignmentEnum.Stretch) ? finalSize.Height
			                         : Math.Min(finalSize.Height, child.DesiredSize.Height);
			
			var childVerticalAlignOffsetY = this.ChildVerticalAlignment switch
			                                {
				                                ChildVerticalAlignmentEnum.Top     => 0.0,
				                                ChildVerticalAlignmentEnum.Center  => (finalSize.Height - clampedChildHeight) / 2.0,
				                                ChildVerticalAlignmentEnum.Bottom  => (finalSize.Height - clampedChildHeight),
				                                ChildVerticalAlignmentEnum.Stretch => 0.0,
				                                _                                  => throw new InvalidOperationException(),
			                                };
			
			// Position horizontally, but always allow the child take their own height, unless stretching out to full vertical boundary
			var childRect = new Rect(x: childX,
			                         y: childVerticalAlignOffsetY,
			                         width: child.DesiredSize.Width,
			                         height: clampedChildHeight);

			child.Arrange(childRect);
			returnSize.Width += childRect.Width + this.ChildSpacing;
			childX           += childRect.Width + this.ChildSpacing;
		}

		returnSize.Width -= this.ChildSpacing;   // Subtract last (since we always over add)

		// We must always return the full inbound available width - so stacked elements don't trigger sizing or rendering bugs
		if (!double.IsPositiveInfinity(finalSize.Width)
		 && (returnSize.Width < finalSize.Width))
			returnSize.Width = finalSize.Width;

		return returnSize;
	}

	#endregion Methods
}
