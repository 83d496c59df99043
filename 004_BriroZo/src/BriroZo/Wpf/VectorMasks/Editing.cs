namespace BriroZo.Wpf.VectorMasks;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

/// <summary>
/// <see cref="Editing"/> defines WPF vector mask such as can be used by <see cref="System.Windows.Media.GeometryDrawing"/> or as a direct <see cref="System.Windows.Media.Geometry"/>.
/// </summary>
public static class Editing
{
    /// <summary>
    /// <see cref="Add"/> geometry and drawing.
    /// </summary>
    [GeometrySource("F1 M 16.000,76.000 L 16.000,52.000 L 52.000,52.000 L 52.000,16.000 L 76.000,16.000 L 76.000,52.000 L 112.000,52.000 L 112.000,76.000 L 76.000,76.000 L 76.000,112.000 L 52.000,112.000 L 52.000,76.000 L 16.000,76.000 Z")]
    public sealed class Add : GeometryMarkup<Add>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Add"/> class.
        /// </summary>
        public Add() { }
    }

    /// <summary>
    /// <see cref="Remove"/> geometry and drawing.
    /// </summary>
    [GeometrySource("F1 M 16.000,76.000 L 16.000,52.000 L 112.000,52.000 L 112.000,76.000 L 16.000,76.000 Z")]
    public sealed class Remove : GeometryMarkup<Remove>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Remove"/> class.
        /// </summary>
        public Remove() { }
    }

    /// <summary>
    /// <see cref="Delete"/> geometry and drawing.
    /// </summary>
    [GeometrySource("F1 M 35.716,109.255 L 18.745,92.284 L 47.029,64.000 L 18.745,35.716 L 35.716,18.745 L 64.000,47.029 L 92.284,18.745 L 109.255,35.716 L 80.971,64.000 L 109.255,92.284 L 92.284,109.255 L 64.000,80.971 L 35.716,109.255 Z")]
    public sealed class Delete : GeometryMarkup<Delete>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Delete"/> class.
        /// </summary>
        public Delete() { }
    }
}
