/*
 * Stacks every non-collapsed child in the same space. Measure gives each child the full available
 * size, and arrange places every child in the whole final rectangle. Children later in the
 * collection draw above earlier ones.
 */
namespace BriroZo.Wpf.Controls;

// Place child elements on the Z-axis, on top of each other, placing the next child on top of the previous
public class ZStack : Panel
{
	#region Dependency properties
	#endregion Dependency properties
	#region Attached properties
	#endregion Attached properties
	#region Fields
	#endregion Fields
	#region Properties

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
		// With no visible children, the reported size stays 0 by 0.
		var size = new Size();

		foreach (var child in this.RelevantChildren)
		{
			child.Measure(availableSize);
			// Width and height are maximised separately, so a wide child and a tall child together
			// give a size larger than either one.
			size.Width  = Math.Max(size.Width, child.DesiredSize.Width);
			size.Height = Math.Max(size.Height, child.DesiredSize.Height);
		}

		return size;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		// The rectangle starts at the origin, so all children share the same top-left corner.
		var rect = new Rect(finalSize);

		foreach (var child in this.RelevantChildren)
			child.Arrange(rect);

		return finalSize;
	}

	#endregion Methods
}
