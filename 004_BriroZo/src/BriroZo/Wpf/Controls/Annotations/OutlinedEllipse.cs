/*
 * Ellipse annotation whose outline is an ellipse inscribed in the rectangle the base class passes
 * in. Its initial size comes from the shared EllipseSize preference. Once initialization is
 * complete, every change in rendered size is written back to that preference.
 */
#nullable enable
using System.Windows;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls.Annotations;

public class OutlinedEllipse : OutlinedAnnotation
{
	public OutlinedEllipse()
	{
		Width = JsonPersistedFile<Preferences>.Shared.EllipseSize.Width;
		Height = JsonPersistedFile<Preferences>.Shared.EllipseSize.Height;
	}

	protected override Geometry CreateOutlineGeometry(Rect availableRect)
	{
		return new EllipseGeometry(availableRect);
	}

	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
	{
		if (IsInitComplete)
			JsonPersistedFile<Preferences>.Shared.EllipseSize = this.GetActualSize();

		base.OnRenderSizeChanged(sizeInfo);
	}
}
