/*
 * Rectangle annotation with rounded corners. Its initial size comes from the shared RectangleSize
 * preference, and its rendered size is written back there once initialization is complete. The
 * corner radius is clamped against the current size each time the outline is rebuilt.
 */
#nullable enable
using System;
using System.Windows;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls.Annotations;

public class OutlinedRect : OutlinedAnnotation
{
	public static readonly DependencyProperty CornerRadiusProperty =
		DependencyProperty.Register("CornerRadius", typeof(double), typeof(OutlinedRect),
			new FrameworkPropertyMetadata(16.0, FrameworkPropertyMetadataOptions.AffectsRender,
				null, Coerce_CornerRadius)
		);

	public OutlinedRect()
	{
		Width = JsonPersistedFile<Preferences>.Shared.RectangleSize.Width;
		Height = JsonPersistedFile<Preferences>.Shared.RectangleSize.Height;
	}

	public double CornerRadius
	{
		get => (double)GetValue(CornerRadiusProperty);
		set => SetValue(CornerRadiusProperty, value);
	}

	/// <summary>
	/// The radius is clamped to between 0 and half the smaller actual dimension. For a 160 by 120
	/// rectangle the maximum is 60, so a requested 80 becomes 60 and a negative value becomes 0.
	/// </summary>
	private static object Coerce_CornerRadius(DependencyObject d, object baseValue)
	{
		var that = (OutlinedRect)d;
		double maxWidth = that.ActualWidth / 2;
		double maxHeight = that.ActualHeight / 2;

		var radius = (double)baseValue;
		double maxValue = Math.Min(maxWidth, maxHeight);
		return radius.Clamp(0, maxValue);
	}
	
	protected override Geometry CreateOutlineGeometry(Rect availableRect)
	{
		// The limit depends on ActualWidth and ActualHeight, and the property does not re-coerce
		// itself when those change. Coercing here keeps a shrunken rectangle from drawing a radius
		// larger than its new bounds.
		CoerceValue(CornerRadiusProperty);
		return new RectangleGeometry(availableRect, CornerRadius, CornerRadius);
	}

	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
	{
		if (IsInitComplete) // Only remember after component loaded because otherwise bogus values might be recorded
			JsonPersistedFile<Preferences>.Shared.RectangleSize = this.GetActualSize();
		
		base.OnRenderSizeChanged(sizeInfo);
	}
}
