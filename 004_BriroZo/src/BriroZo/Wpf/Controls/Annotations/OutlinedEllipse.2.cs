using System.Windows;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Extensions;


namespace BriroZo.Wpf.Controls.Annotations;

public class OutlinedEllipse : OutlinedAnnotation
{
	/// <summary>
	/// Takes the last ellipse size the user chose.
	/// </summary>
	public OutlinedEllipse()
	{
		// DefiningGeometry won't be valid while the control constructor is executing.
		// So, any InvalidateGeometry() calls will have no effect, so we need to explicitly set a size.
		Width = Preferences.Shared.EllipseSize.Width;
		Height = Preferences.Shared.EllipseSize.Height;
	}

	protected override Geometry CreateOutlineGeometry(Rect availableRect) => new EllipseGeometry(availableRect);

	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
	{
		// Any later resize becomes the default size for new ellipses.
		if (IsInitComplete) Preferences.Shared.EllipseSize =  this.GetActualSize();
		
		base.OnRenderSizeChanged(sizeInfo);
	}
}
