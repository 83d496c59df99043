/*
 * Shared WPF values: the origin point, an unbounded size for measuring, and a zero-sized rect at
 * the origin, which is not Rect.Empty.
 */
using System.Windows;

namespace BriroZo.Wpf
{
	public static class Constants
	{
		public static readonly Point CenterPoint = new Point();

		public static readonly Size InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

		public static readonly Rect EmptyRect = new Rect();
	}
}
