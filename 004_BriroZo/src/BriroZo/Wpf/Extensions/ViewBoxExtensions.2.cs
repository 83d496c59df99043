/*
 * Works out how much a Viewbox scales its child on each axis by dividing the Viewbox's rendered
 * size by the child's.
 */
using System.Windows.Controls;

using BriroZo.Core.Media;

namespace BriroZo.Wpf.Extensions;

public static class ViewboxExtensions
{
	public static Scale2D GetViewScale(this Viewbox viewbox)
	{
		if (viewbox.Child is not FrameworkElement view)
			return Scale2D.Void;

		// A zero child size gives NaN on that axis instead of dividing by zero; e.g. 200 over 100
		// gives 2.
		double horizontalScale = view.ActualWidth != 0 ? viewbox.ActualWidth / view.ActualWidth : double.NaN;
		double verticalScale = view.ActualHeight != 0 ? viewbox.ActualHeight / view.ActualHeight : double.NaN;
		return new(horizontalScale, verticalScale);
	}
}
