using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>Displays its children overlapping each other.</summary>
public class LayerPanel : Panel
{
    /// <summary>Allows arbitrarily trimming modal panels which don't disable their parent panels. (Another way to say this is: select out modal views in the panel.)</summary>
    public enum LayerPanelMode
    {
        /// <summary>Every child control's visibility is determined by itself alone.  The IsEnabled flag is system-calculated but may be manually overridden.</summary>
        Normal,
        /// <summary>The frontmost visible child control is IsEnabled, while all other controls are IsEnabled=false.  Visible child controls are allowed to have Visibility=Visible or Visibility=Collapsed- they will be left as is, since this mode ignores visibility and only uses whether a control IsEnabled or not.</summary>
        OnlyFrontmostEnabled,
        /// <summary>The frontmost child control is displayed (Visibility=visible), while all other controls have their visibility collapsed (Visibility=Collapsed).</summary>
        OnlyFrontmostVisible
    }

    /// <summary>Controls which children are enabled or visible.</summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
        nameof(Mode),
        typeof(LayerPanelMode),
        typeof(LayerPanel),
        new PropertyMetadata(LayerPanelMode.Normal, (s, e)=>(s as LayerPanel)?.UpdateChildren()));

    /// <summary>Controls which children are enabled or visible.</summary>
    public LayerPanelMode Mode { get => (LayerPanelMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }

    /// <summary>Gets the frontmost child chosen by the current mode.</summary>
    public UIElement? FrontmostVisibleChild {get; private set;}

    /// <summary>
    /// Removed children are unsubscribed so they no longer call UpdateChildren on this panel.
    /// </summary>
    protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
    {
        base.OnVisualChildrenChanged(visualAdded, visualRemoved);

		if(visualAdded is UIElement added) added.IsVisibleChanged += Child_IsVisibleChanged;
        if(visualRemoved is UIElement removed) removed.IsVisibleChanged -= Child_IsVisibleChanged;
        UpdateChildren();
    }

    /// <summary>
    /// Fires when a child's effective visibility changes, including through its own ancestors.
    /// </summary>
    private void Child_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        UpdateChildren();
    }

    /// <summary>
    /// The last child is frontmost. Normal and OnlyFrontmostEnabled pick the last child whose
    /// Visibility is Visible, skipping Hidden and Collapsed ones.
    /// </summary>
    private void UpdateChildren()
    {
		var children = Children.OfType<UIElement>().ToList();

		switch(Mode)
        {
            case LayerPanelMode.Normal:
	            FrontmostVisibleChild = children // It just makes more sense to still keep track of this in Normal mode.
		            .Where(c => c.Visibility == Visibility.Visible)
		            .LastOrDefault();
                break;

            case LayerPanelMode.OnlyFrontmostEnabled:
                FrontmostVisibleChild = children
                    .Where(c => c.Visibility == Visibility.Visible)
                    .LastOrDefault();

                // this creates one strange glitch youll need to look out for.
                // A non-enabled item that's visible can be in the Front-most position.
                // I think if you don't use tooltips on permanent items and use WhenEnabled, you'll not really have any issues with this.
                foreach(var child in children)
                {
                    bool foreground = child == FrontmostVisibleChild;
                    // This sets a local IsEnabled on every child; switching back to Normal does
                    // not undo it.
                    child.IsEnabled = foreground;
				}

                break;

            case LayerPanelMode.OnlyFrontmostVisible:
		        // Here the last child wins regardless of its own visibility. Setting Visibility
		        // below can re-enter UpdateChildren through IsVisibleChanged; it picks the same
		        // child, so nothing new changes.
		        FrontmostVisibleChild = children.LastOrDefault();

		        foreach(var child in children)
                {
                    Visibility visibility = child == FrontmostVisibleChild ? Visibility.Visible : Visibility.Collapsed;
                    child.Visibility = visibility;
                }
                break;
    	}
    }


	protected override Size MeasureOverride(Size availableSize)
    {
        var size = new Size(0, 0);
        foreach(FrameworkElement child in Children.OfType<FrameworkElement>())
        {
            // Collapsed children are still measured but do not add to the panel's size.
            child.Measure(availableSize);

            if(child.Visibility != Visibility.Collapsed)
            {
                size.Width = Math.Max(size.Width, child.DesiredSize.Width);
                size.Height = Math.Max(size.Height, child.DesiredSize.Height);
            }
        }

        return size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Every layer gets the whole panel area, so they overlap at the origin.
        var layerRect = new Rect(finalSize);
    
        foreach(FrameworkElement fe in Children.OfType<FrameworkElement>().Where(fe => fe.Visibility != Visibility.Collapsed))
        {
            fe.Arrange(layerRect);
        }

        return finalSize;
    }

	/// <summary>
	/// Unlike FrontmostVisibleChild, this ignores visibility and mode.
	/// </summary>
	public FrameworkElement? FrontmostElement => Children.OfType<FrameworkElement>().LastOrDefault();

	[DebuggerHidden]
	public void Push(params FrameworkElement[] children) => Children.AddMany([..children]);

	/// <returns>A read-only list of the children which were removed.</returns>
	[DebuggerHidden]
	public IReadOnlyList<UIElement> Pop(int count = 1)
	{
		List<UIElement> removed = [];

		// count must be between 0 and Children.Count; a larger count makes left negative and the
		// indexer throws. Removed children are returned bottom to top.
		int left = Children.Count - count;
		for(int i = left; i < Children.Count; ++i)
			removed.Add(Children[i]);

		Children.RemoveRange(left, count);
		return removed.AsReadOnly();
	}
	[DebuggerHidden]
	public void PopLeaving(int count)
	{
		// Keeps the bottom count children: 5 children with PopLeaving(2) pops 3. A count above
		// Children.Count pops nothing.
		int leaving = Math.Max(0, Children.Count-count);
		if(leaving > 0) Pop(leaving);
	}
	[DebuggerHidden]
	public void PopTo(FrameworkElement item)
	{
		// item stays as the new frontmost child: at index 2 the bottom three children are kept.
		int index = Children.IndexOf(item);
		if(index == -1) throw new ArgumentOutOfRangeException("item not found");

		PopLeaving(index + 1);
	}

}
