/*
 * Reads layout facts from a framework element and acts on it. Its alignment pair folds into one
 * Alignment value, and its rendered size gives a rect and center in its own coordinates. A key
 * event runs the first listed command that responds to it. The clipping test briefly lifts
 * MaxHeight and remeasures the element, then puts MaxHeight back. A short cell string sets grid
 * row, column and spans, and the element can be rendered into a bitmap.
 */
using BriroZo.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf;

public static class FrameworkElementExtensions
{
    /// <summary>
    /// Top and bottom rows check the horizontal alignment for Left and Right; Center or Stretch
    /// falls to that row's middle value, e.g. Bottom + Stretch gives Alignment.Bottom.
    /// </summary>
    public static Alignment GetAlignment(this FrameworkElement frameworkElement)
    {
        var verticalAlignment = frameworkElement.VerticalAlignment;
        if (verticalAlignment == VerticalAlignment.Top)
        {
            var horizontalAlignment = frameworkElement.HorizontalAlignment;
            if (horizontalAlignment == HorizontalAlignment.Left)
            {
                return Alignment.TopLeft;
            }
            return horizontalAlignment == HorizontalAlignment.Right ? Alignment.TopRight : Alignment.Top;
        }
        if (verticalAlignment == VerticalAlignment.Bottom)
        {
            var horizontalAlignment = frameworkElement.HorizontalAlignment;
            if (horizontalAlignment == HorizontalAlignment.Left)
            {
                return Alignment.BottomLeft;
            }
            return horizontalAlignment == HorizontalAlignment.Right ? Alignment.BottomRight : Alignment.Bottom;
        }
        // Any vertical alignment other than Top or Bottom counts as the middle row, so Center +
        // Left gives Alignment.Left and Stretch + Stretch gives Alignment.Center.
        var horizontalAlignment1 = frameworkElement.HorizontalAlignment;
        if (horizontalAlignment1 == HorizontalAlignment.Left)
        {
            return Alignment.Left;
        }
        return horizontalAlignment1 == HorizontalAlignment.Right ? Alignment.Right : Alignment.Center;
    }

    public static Size GetActualSize(this FrameworkElement frameworkElement) => new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight);

    /// <summary>
    /// The rect sits at (0,0), so it is in the element's own coordinates, not its parent's.
    /// </summary>
    public static Rect GetActualRect(this FrameworkElement frameworkElement) => new Rect(frameworkElement.GetActualSize());

    public static Point GetActualCenter(this FrameworkElement frameworkElement) => new Point(frameworkElement.ActualWidth / 2, frameworkElement.ActualHeight / 2);

    public static void ScrollToTopOfView(this FrameworkElement frameworkElement)
    {
        frameworkElement.FindAncestorOfType<ScrollViewer>()?.ScrollToBottom();
        frameworkElement.BringIntoView();
    }

    /// <summary>
    /// Commands are tried in the given order; only the first for which CanRespondToKeyEvent is true
    /// runs, with the element as target, and true tells the caller the key was handled.
    /// </summary>
    public static bool ProcessKeyBasedCommands(this FrameworkElement frameworkElement, KeyEventArgs e, params RoutedUICommand[] commands)
    {
        foreach (var routedUICommand in commands)
        {
            if (routedUICommand.CanRespondToKeyEvent(e))
            {
                routedUICommand.Execute(null, frameworkElement);
                return true;
            }
        }
        return false;
    }

    public static bool GetIsLayoutClipped(this FrameworkElement frameworkElement)
    {
        // The value source is read before MaxHeight is overwritten so that a locally set value can
        // be put back; values from styles or bindings are not saved here.
        var valueSource = DependencyPropertyHelper.GetValueSource(frameworkElement, FrameworkElement.MaxHeightProperty);
        var actualSize = frameworkElement.GetActualSize();
        var localMaxHeight = valueSource.BaseValueSource == BaseValueSource.Local ? frameworkElement.MaxHeight : new double?();
        // Lifting the cap lets Measure report the full height the content wants rather than the
        // capped height.
        frameworkElement.MaxHeight = double.PositiveInfinity;
        // With NoWrap the width is unbounded, so long lines report their full width; otherwise the
        // current width is kept, so any overflow shows up as extra height.
        var measureWidth = (TextWrapping)frameworkElement.GetValue(TextBlock.TextWrappingProperty) == TextWrapping.NoWrap ? double.PositiveInfinity : actualSize.Width;
        frameworkElement.Measure(new Size(measureWidth, double.PositiveInfinity));
        // ClearValue is used when there was no local value, so style or inherited values apply
        // again instead of a pinned local one.
        if (localMaxHeight.HasValue)
        {
            frameworkElement.MaxHeight = localMaxHeight.Value;
        }
        else
        {
            frameworkElement.ClearValue(FrameworkElement.MaxHeightProperty);
        }
        var desiredSize = frameworkElement.DesiredSize;
        // Clipped when the unconstrained size exceeds the rendered size in either dimension, e.g.
        // desired 120x40 against actual 100x40 returns true.
        return desiredSize.Width > actualSize.Width || desiredSize.Height > actualSize.Height;
    }

    /// <summary>
    ///     Sets the cell row and column of the framework element with a cell definition string.
    /// </summary>
    /// <param name="frameworkElement">
    ///     The framework element on which to set the cell definition string.
    /// </param>
    /// <param name="cellData">
    ///     The cell definition string in the following format: "rowIndex[srowSpan],colIndex[scolSpan]".
    /// </param>
    public static void SetCell(this FrameworkElement frameworkElement, string cellData)
    {
        // Example: "1s2,0" becomes [[1,2],[0]], giving row 1 with row span 2 and column 0; a
        // non-numeric part makes int.Parse throw FormatException.
        var array = cellData.Split(',').Select(s => s.Split('s').Select(int.Parse).ToArray()).ToArray();
        // Exactly one comma is required and each part may hold at most one 's', so "1" and
        // "1s2s3,0" are rejected.
        if (array.Length != 2 || array[0].Length > 2 || array[1].Length > 2)
        {
            throw new ArgumentException("cellData was not in the correct format.");
        }

        var rowArray = array[0];
        var columnArray = array[1];

        // After the check each part holds one or two numbers, so these two cases cover every input
        // that gets here.
        switch (rowArray.Length)
        {
            case 1:
                Grid.SetRow(frameworkElement, rowArray[0]);
            break;
            case 2:
                Grid.SetRow(frameworkElement, rowArray[0]);
                Grid.SetRowSpan(frameworkElement, rowArray[1]);
            break;
        }

        switch (columnArray.Length)
        {
            case 1:
                Grid.SetColumn(frameworkElement, columnArray[0]);
            break;
            case 2:
                Grid.SetColumn(frameworkElement, columnArray[0]);
                Grid.SetColumnSpan(frameworkElement, columnArray[1]);
            break;
        }
    }

    public static RenderTargetBitmap? CopyAsBitmap(this FrameworkElement frameworkElement)
    {
        // Actual sizes are truncated to whole pixels; an element not yet laid out, or under one
        // pixel in either dimension, yields null.
        var width = (int)frameworkElement.ActualWidth;
        var height = (int)frameworkElement.ActualHeight;

        if (width == 0 || height == 0)
        {
            return null;
        }

        // At 96 DPI one pixel equals one device-independent unit; the format is premultiplied
        // BGRA.
        var renderTargetBitmap = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Pbgra32);
        renderTargetBitmap.Render(frameworkElement);
        return renderTargetBitmap;
    }
}
