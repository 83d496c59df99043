/*
 * Layout and input helpers for WPF elements. GetAlignment folds the vertical and horizontal
 * alignment into one of nine positions. GetIsLayoutClipped re-measures the element with its height
 * limit lifted and compares the result with the rendered size. SetCell parses a compact string
 * into Grid row and column settings, and CopyAsBitmap renders the element into a bitmap.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BriroZo.Windows;

namespace BriroZo.Wpf;

public static class FrameworkElementExtensions
{
	public static Alignment GetAlignment(this FrameworkElement frameworkElement)
	{
		// Vertical Stretch and Center both fall through to the middle row, and horizontal Stretch
		// maps like Center. Stretch with Left gives Alignment.Left; Stretch on both axes gives
		// Alignment.Center.
		switch (frameworkElement.VerticalAlignment)
		{
			case VerticalAlignment.Top:
				return frameworkElement.HorizontalAlignment switch
				{
					HorizontalAlignment.Left => Alignment.TopLeft,
					HorizontalAlignment.Right => Alignment.TopRight,
					_ => Alignment.Top
				};

			case VerticalAlignment.Bottom:
				return frameworkElement.HorizontalAlignment switch
				{
					HorizontalAlignment.Left => Alignment.BottomLeft,
					HorizontalAlignment.Right => Alignment.BottomRight,
					_ => Alignment.Bottom
				};
		}
		return frameworkElement.HorizontalAlignment switch
		{
			HorizontalAlignment.Left => Alignment.Left,
			HorizontalAlignment.Right => Alignment.Right,
			_ => Alignment.Center
		};
	}

	public static Size GetActualSize(this FrameworkElement frameworkElement)
	{
		return new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight);
	}

	public static Rect GetActualRect(this FrameworkElement frameworkElement)
	{
		// The rectangle starts at the element's own origin, so it is in local coordinates, like
		// the center point.
		return new Rect(frameworkElement.GetActualSize());
	}

	public static Point GetActualCenter(this FrameworkElement frameworkElement)
	{
		return new Point(frameworkElement.ActualWidth / 2, frameworkElement.ActualHeight / 2);
	}
	
	public static void ScrollToTopOfView(this FrameworkElement frameworkElement)
	{
		ScrollViewer? scrollViewer = frameworkElement.FindAncestorOfType<ScrollViewer>();
		scrollViewer?.ScrollToBottom();
		frameworkElement.BringIntoView();
	}

	/// <returns>Whether a command was invoked.</returns>
	public static bool ProcessKeyBasedCommands(this FrameworkElement frameworkElement, KeyEventArgs e, params RoutedUICommand[] commands)
	{
		// Commands are tried in argument order, and only the first one that responds runs, with
		// the element as its target.
		foreach (RoutedUICommand command in commands)
			if (command.CanRespondToKeyEvent(e))
			{
				command.Execute(parameter: null, frameworkElement);
				return true;
			}

		return false;
	}

	public static bool GetIsLayoutClipped(this FrameworkElement frameworkElement)
	{
		ValueSource maxHeightValueSource = DependencyPropertyHelper.GetValueSource(frameworkElement, FrameworkElement.MaxHeightProperty);
		Size originalActualSize = frameworkElement.GetActualSize();

		// Only a locally set MaxHeight is remembered and restored. Otherwise the local value is
		// cleared after measuring, so limits from other sources apply again.
		double? previousMaxHeight = maxHeightValueSource.BaseValueSource == BaseValueSource.Local
			? frameworkElement.MaxHeight
			: null;
		frameworkElement.MaxHeight = double.PositiveInfinity;
		// Non-wrapping content is measured with unlimited width. Wrapping content keeps its
		// current width, so overflow shows up as extra height.
		double constrainedWidth = (TextWrapping)frameworkElement.GetValue(TextBlock.TextWrappingProperty) == TextWrapping.NoWrap
			? double.PositiveInfinity
			: originalActualSize.Width;
		frameworkElement.Measure(new Size(constrainedWidth, double.PositiveInfinity));

		if (previousMaxHeight.HasValue)
			frameworkElement.MaxHeight = previousMaxHeight.Value;
		else
			frameworkElement.ClearValue(FrameworkElement.MaxHeightProperty);

		Size desiredSize = frameworkElement.DesiredSize;
		return desiredSize.Width > originalActualSize.Width || desiredSize.Height > originalActualSize.Height;
	}

	public static void SetCell(this FrameworkElement frameworkElement, string cellData)
	{
		// The format is "row[sSpan],column[sSpan]", so "1s2,0" sets row 1, row span 2 and column
		// 0. A non-numeric part makes int.Parse throw before the shape check runs.
		int[][] indexData = cellData
			.Split(',')
			.Select(s => s
				.Split('s')
				.Select(int.Parse)
				.ToArray())
			.ToArray();

		if (indexData.Length != 2 || indexData[0].Length > 2 || indexData[1].Length > 2)
			throw new ArgumentException("cellData was not in the correct format.");

		switch (indexData[0])
		{
			case [var rowIndex]:
				Grid.SetRow(frameworkElement, rowIndex);
				break;
			case [var rowIndex, var rowSpan]:
				Grid.SetRow(frameworkElement, rowIndex);
				Grid.SetRowSpan(frameworkElement, rowSpan);
				break;
		}

		switch (indexData[1])
		{
			case [var columnIndex]:
				Grid.SetColumn(frameworkElement, columnIndex);
				break;
			case [var columnIndex, var columnSpan]:
				Grid.SetColumn(frameworkElement, columnIndex);
				Grid.SetColumnSpan(frameworkElement, columnSpan);
				break;
		}
	}

	public static RenderTargetBitmap? CopyAsBitmap(this FrameworkElement frameworkElement)
	{
		int width = (int)frameworkElement.ActualWidth;
		int height = (int)frameworkElement.ActualHeight;

		// The casts truncate, so an element under one unit wide or high yields null.
		if (width == 0 || height == 0)
			return null;

		// At 96 DPI, one device-independent unit maps to one pixel, matching the sizes read above.
		RenderTargetBitmap renderTargetBitmap = new(width, height, dpiX: 96.0, dpiY: 96.0, PixelFormats.Pbgra32);
		renderTargetBitmap.Render(frameworkElement);

		return renderTargetBitmap;
	}
}
