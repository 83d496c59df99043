/*
 * Draws a rounded-rectangle outline whose size is read from and saved to Preferences.Shared. The
 * corner radius is coerced against the current size each time the outline geometry is built, so it
 * follows resizes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Extensions;


namespace BriroZo.Wpf.Controls.Annotations;

public class OutlinedRect : OutlinedAnnotation
{
	public OutlinedRect()
	{
		// DefiningGeometry won't be valid while the control constructor is executing.
		// So, any InvalidateGeometry() calls will have no effect, so we need to explicitly set a size.
		Width = Preferences.Shared.RectangleSize.Width;
		Height = Preferences.Shared.RectangleSize.Height;
	}
	public double CornerRadius
	{
		get => (double) GetValue(CornerRadiusProperty);
		set =>   SetValue(CornerRadiusProperty, value);
	}
	public static readonly DependencyProperty CornerRadiusProperty =
		DependencyProperty.Register(nameof(CornerRadius), typeof(double), typeof(OutlinedRect),
		                            new FrameworkPropertyMetadata(16.0,
		                                                          FrameworkPropertyMetadataOptions.AffectsRender,
		                                                          null,
		                                                          Coerce_CornerRadius));
	/// <summary>
	/// Limits the radius to half the shorter side, measured on the full control rather than the
	/// inset outline rect. A 160×120 rectangle passes bounds 0 and 60 to Clamp.
	/// </summary>
	private static object Coerce_CornerRadius(DependencyObject d, object baseValue)
	{
		var self = (OutlinedRect) d;
		var halfWidth = self.ActualWidth  / 2;
		var halfHeight = self.ActualHeight / 2;
		var current = (double) baseValue;
		var limit = Math.Min(halfWidth, halfHeight);
		return current.Clamp(0, limit);
	}


	#region OutlineGeometry construction

	protected override Geometry CreateOutlineGeometry(Rect availableRect)
	{
		// Coerce here because the control may have been resized since the radius was set, and the
		// limit depends on ActualWidth and ActualHeight.
		CoerceValue(CornerRadiusProperty);
		return new RectangleGeometry(availableRect, CornerRadius, CornerRadius);
	}
	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
	{
		// Saves the new size as the next default only once IsInitComplete is set, then lets the
		// base handle the size change.
		if (IsInitComplete) Preferences.Shared.RectangleSize = this.GetActualSize();

		base.OnRenderSizeChanged(sizeInfo);
	}
	#endregion OutlineGeometry construction
}
