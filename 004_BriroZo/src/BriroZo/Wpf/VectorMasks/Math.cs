namespace BriroZo.Wpf.VectorMasks;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;
using static BriroZo.Wpf.MarkupExtensions.GeometryMarkupBase;

/// <summary>
/// <see cref="Math"/> defines WPF vector mask such as can be used by <see cref="System.Windows.Media.GeometryDrawing"/> or as a direct <see cref="System.Windows.Media.Geometry"/>.
/// </summary>
public static class Math
{
    /// <summary>
    /// <see cref="Add"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(Math), 0)]
    [GeometrySource("F1 M 24.000,56.000 L 56.000,56.000 L 56.000,24.000 L 72.000,24.000 L 72.000,56.000 L 104.000,56.000 L 104.000,72.000 L 72.000,72.000 L 72.000,104.000 L 56.000,104.000 L 56.000,72.000 L 24.000,72.000 L 24.000,56.000 Z")]
    public sealed class Add : GeometryMarkup<Add>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Add"/> class.
        /// </summary>
        public Add() { }
    }

    /// <summary>
    /// <see cref="Subtract"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(Math), 1)]
    [GeometrySource("F1 M 24.000,56.000 L 104.000,56.000 L 104.000,72.000 L 24.000,72.000 L 24.000,56.000 Z")]
    public sealed class Subtract : GeometryMarkup<Subtract>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Subtract"/> class.
        /// </summary>
        public Subtract() { }
    }

    /// <summary>
    /// <see cref="Multiply"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(Math), 2)]
    [GeometrySource("F1 M 41.373,30.059 L 64.000,52.686 L 86.627,30.059 L 97.941,41.373 L 75.314,64.000 L 97.941,86.627 L 86.627,97.941 L 64.000,75.314 L 41.373,97.941 L 30.059,86.627 L 52.686,64.000 L 30.059,41.373 L 41.373,30.059 Z")]
    public sealed class Multiply : GeometryMarkup<Multiply>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Multiply"/> class.
        /// </summary>
        public Multiply() { }
    }
}
