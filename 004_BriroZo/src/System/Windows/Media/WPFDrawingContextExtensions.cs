/*
 * Color and drawing helpers for WPF. ColorExtensions converts a WPF color to a System.Drawing
 * color and uses the WinForms ControlPaint functions to lighten or darken it.
 * DrawingContextExtensions wraps DrawRectangle and DrawEllipse so callers can fill only, outline
 * only, or pass one radius to draw a circle. A null brush or pen means that part is not drawn.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

// ReSharper disable CheckNamespace
namespace System.Windows.Media
{
    public static class ColorExtensions
    {
        public static System.Drawing.Color GetSystemDrawingColor(
            this Color color)
        {
            // Channels are copied one to one, so alpha survives the conversion.
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        
        /// <summary>
        ///     Takes a color and returns a shaded version.
        /// </summary>
        /// <param name="color">The color to adjust the shading for.</param>
        /// <param name="shading">The shading to apply to the specified color.</param>
        public static Color GetShaded(this Color color, Shading shading)
        {
            // Normal returns the input unchanged and skips the round trip through System.Drawing.
            if (shading == Shading.Normal) return color;

            var result = color.GetSystemDrawingColor();

            // Any shading not listed here, such as an undefined enum value, throws.
            return shading switch
            {
                Shading.LightLight => System.Windows.Forms.ControlPaint.LightLight(result).GetSystemWindowsMediaColor(),
                Shading.Light => System.Windows.Forms.ControlPaint.Light(result).GetSystemWindowsMediaColor(),
                Shading.Dark => System.Windows.Forms.ControlPaint.Dark(result).GetSystemWindowsMediaColor(),
                Shading.DarkDark => System.Windows.Forms.ControlPaint.DarkDark(result).GetSystemWindowsMediaColor(),
                _ => throw new ArgumentOutOfRangeException(nameof(shading))
            };
        }
    }

    public static class DrawingContextExtensions
    {
        public static void FillRectangle(this DrawingContext drawingContext, Brush fillBrush, Rect rect)
        {
            // Passing a null pen means no outline is drawn.
            drawingContext.DrawRectangle(fillBrush, null, rect);
        }

        public static void OutlineRectangle(this DrawingContext drawingContext, Pen strokePen, Rect rect)
        {
            // Passing a null brush leaves the interior unfilled.
            drawingContext.DrawRectangle(null, strokePen, rect);
        }

        public static void DrawEllipse(this DrawingContext drawingContext, Brush fillBrush, Pen strokePen, Point center, double radius)
        {
            // Using the same radius on both axes draws a circle.
            drawingContext.DrawEllipse(fillBrush, strokePen, center, radius, radius);
        }

        public static void FillEllipse(this DrawingContext drawingContext, Brush fillBrush, Point center, double radiusX, double radiusY)
        {
            drawingContext.DrawEllipse(fillBrush, null, center, radiusX, radiusY);
        }

        public static void FillEllipse(this DrawingContext drawingContext, Brush fillBrush, Point center, double radius)
        {
            drawingContext.DrawEllipse(fillBrush, null, center, radius, radius);
        }

        public static void OutlineEllipse(this DrawingContext drawingContext, Pen strokePen, Point center, double radiusX, double radiusY)
        {
            drawingContext.DrawEllipse(null, strokePen, center, radiusX, radiusY);
        }

        public static void OutlineEllipse(this DrawingContext drawingContext, Pen strokePen, Point center, double radius)
        {
            drawingContext.DrawEllipse(null, strokePen, center, radius, radius);
        }
    }
}
