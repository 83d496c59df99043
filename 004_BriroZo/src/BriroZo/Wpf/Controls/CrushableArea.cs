using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Defines a <see cref="ContentControl"/> that can measure and arrange down to <c>0</c> without toggling its
/// <see cref="UIElement.Visibility"/>
/// </summary>
public class CrushableArea : ContentControl
{
	/// <summary>
	/// Both crush flags default to true, so the area reports zero size on both axes unless one flag
	/// is turned off.
	/// </summary>
	public static readonly DependencyProperty CanCrushWidthProperty;
	public static readonly DependencyProperty CanCrushHeightProperty;
	private static readonly DependencyPropertyKey ActualDesiredSizePropertyKey;
	public static readonly DependencyProperty ActualDesiredSizeProperty;


	private bool isCrushing = false;
	private Size lastArrangedSize;


	public bool CanCrushWidth
	{
		get => (bool)GetValue(CanCrushWidthProperty);
		set => SetValue(CanCrushWidthProperty, value);
	}

	public bool CanCrushHeight
	{
		get => (bool)GetValue(CanCrushHeightProperty);
		set => SetValue(CanCrushHeightProperty, value);
	}

	/// <summary>
	/// Gets the desired size the content would like during the most recent layout pass (even if crushed).
	/// </summary>
	public Size ActualDesiredSize
	{
		get => (Size)GetValue(ActualDesiredSizeProperty);
		private set => SetValue(ActualDesiredSizePropertyKey, value);
	}


	static CrushableArea()
	{
		CanCrushWidthProperty = DependencyProperty.Register(nameof(CanCrushWidth), typeof(bool), typeof(CrushableArea), new FrameworkPropertyMetadata(defaultValue: true));
		CanCrushHeightProperty = DependencyProperty.Register(nameof(CanCrushHeight), typeof(bool), typeof(CrushableArea), new FrameworkPropertyMetadata(defaultValue: true));
		ActualDesiredSizePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ActualDesiredSize), typeof(Size), typeof(CrushableArea), new FrameworkPropertyMetadata(defaultValue: Size.Empty));
		ActualDesiredSizeProperty = ActualDesiredSizePropertyKey.DependencyProperty;

		// The wrapper itself is not a tab stop, so keyboard focus moves straight to its content.
		IsTabStopProperty.OverrideMetadata(typeof(CrushableArea), new FrameworkPropertyMetadata(defaultValue: false));
	}

	protected override Size MeasureOverride(Size availableSize)
	{
		// The content is measured once with the real constraint. On a crushing pass it is measured
		// again with the last arranged size, so it lays out for the space it actually got.
		ActualDesiredSize = base.MeasureOverride(availableSize);

		// Before "crushing" the available size, we need to ask the base.MeasureOverride with the previous
		//	arranged height so that it can generate the necessary layouts.
		if (isCrushing)
		{
			if (CanCrushWidth)
				availableSize.Width = lastArrangedSize.Width;

			if (CanCrushHeight)
				availableSize.Height = lastArrangedSize.Height;
		}

		Size size = base.MeasureOverride(availableSize);

		ActualDesiredSize = size;

		// Reporting 0 on a crushable axis lets the parent shrink this area to nothing without
		// collapsing it. ActualDesiredSize keeps the real request.
		if (CanCrushHeight)
			size.Height = 0.0;

		if (CanCrushWidth)
			size.Width = 0.0;

		return size;
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		lastArrangedSize = base.ArrangeOverride(finalSize);

		// This flag alternates between arranges. A normal arrange turns crushing on and queues one
		// more measure; the arrange after that turns it off without invalidating. This stops
		// measure and arrange from requesting each other forever.
		isCrushing = !isCrushing && (CanCrushWidth || CanCrushHeight);

		if (isCrushing)
			InvalidateMeasure();

		return lastArrangedSize;
	}
}
