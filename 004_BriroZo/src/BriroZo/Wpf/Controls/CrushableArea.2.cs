using static System.Double;
using static System.Windows.Size;

using Size = System.Windows.Size;

namespace BriroZo.Wpf.Controls;

/* Contains a content area that can shrink, within the remaining space of it's container
 * Port of the RedQuad CrushableArea class. Original UWP source is avalable here:
 * https://github.com/nforgeio/RedQuad/blob/master/Source/RedQuad.UWP/Containers/CrushableArea.cs 
 */
public class CrushableArea : ContentControl
{
	#region Dependency properties

	public static readonly DependencyProperty CanCrushWidthProperty  = DependencyProperty.Register(nameof(CanCrushWidth), typeof(bool), typeof(CrushableArea), new FrameworkPropertyMetadata(true));
	public static readonly DependencyProperty CanCrushHeightProperty = DependencyProperty.Register(nameof(CanCrushHeight), typeof(bool), typeof(CrushableArea), new FrameworkPropertyMetadata(true));

	private static readonly DependencyPropertyKey ActualDesiredSizePropertyKey =
		DependencyProperty.RegisterReadOnly("ActualDesiredSize", typeof(Size), typeof(CrushableArea), new FrameworkPropertyMetadata(Empty));

	public static readonly DependencyProperty ActualDesiredSizeProperty = ActualDesiredSizePropertyKey.DependencyProperty;

	static CrushableArea()
	{
		// The wrapper itself is skipped in tab order, leaving focus to its content.
		IsTabStopProperty.OverrideMetadata(typeof(CrushableArea), new FrameworkPropertyMetadata(false));
	}

	public bool CanCrushWidth
	{
		get => (bool)this.GetValue(CanCrushWidthProperty);
		set => this.SetValue(CanCrushWidthProperty, value);
	}

	public bool CanCrushHeight
	{
		get => (bool)this.GetValue(CanCrushHeightProperty);
		set => this.SetValue(CanCrushHeightProperty, value);
	}

	public Size ActualDesiredSize
	{
		get => (Size)this.GetValue(ActualDesiredSizeProperty);
		private set => this.SetValue(ActualDesiredSizePropertyKey, value);
	}

	#endregion Dependency properties
	#region Attached properties
	#endregion Attached properties
	#region Fields

	private bool isCrushing;
	private Size lastArrangedSize;

	#endregion Fields
	#region Properties



	#endregion Properties
	#region Events
	#endregion Events
	#region Constructors
	#endregion Constructors
	#region EventHandlers
	#endregion EventHandlers
	#region Methods

	/// <summary>
	/// Alternates with ArrangeOverride: normal passes report zero in each crushable dimension, and
	/// the pass after an arrange re-measures content within the arranged size.
	/// </summary>
	protected override Size MeasureOverride(Size availableSize)
	{
		/* We can't return an empty availableSize, since the measure process
		 * is predicated upon getting known size constraints from children, which
		 * could result in the control sizing no matter the size of the containing space
		 */
		this.ActualDesiredSize = base.MeasureOverride(availableSize);

		if (this.isCrushing)
		{
			/* Keep our current observable width and height, it's just a temporary value */
			if (this.CanCrushWidth)
				availableSize.Width = this.lastArrangedSize.Width;

			if (this.CanCrushHeight)
				availableSize.Height = this.lastArrangedSize.Height;
		}

		// While crushing, this second measure constrains content to the last arranged size in each
		// crushable dimension.
		var size = base.MeasureOverride(availableSize);
		this.ActualDesiredSize = size;

		// Temporarily measure proposed smaller width and height
		if (this.CanCrushWidth)
			size.Width = 0.0;

		if (this.CanCrushHeight)
			size.Height = 0.0;

		return size;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		/* Since the initial pass happens when the crushed dimensions are zero,
		 * storing one spare value temporarily happens when re-adjusting
		 */
		this.lastArrangedSize = base.ArrangeOverride(finalSize);
		// Toggles: it becomes true after a normal arrange and false after the crushing one, and
		// stays false if neither dimension is crushable.
		this.isCrushing       = false == this.isCrushing && (this.CanCrushWidth || this.CanCrushHeight);

		// Verify we get a new size recalc as we toggle between measure / arrange sizing passes
		if (this.isCrushing)
			this.InvalidateMeasure();

		return this.lastArrangedSize;
	}

	#endregion Methods
}
