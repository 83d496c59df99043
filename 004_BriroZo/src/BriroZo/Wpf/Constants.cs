/*
 * Shared WPF geometry values: the origin point, an unbounded measure size and a zero-size rect at
 * the origin. EmptyRect is not Rect.Empty.
 */
using System.Windows;

namespace BriroZo.Wpf;

public static class Constants
{
    public static readonly Point CenterPoint = new();
    public static readonly Size InfiniteSize = new(double.PositiveInfinity, double.PositiveInfinity);
    public static readonly Rect EmptyRect = new();
}
