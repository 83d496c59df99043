namespace BriroZo.Wpf.VectorMasks;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;
using static BriroZo.Wpf.MarkupExtensions.GeometryMarkupBase;

/// <summary>
/// <see cref="TextAlignment"/> defines WPF vector mask such as can be used by <see cref="System.Windows.Media.GeometryDrawing"/> or as a direct <see cref="System.Windows.Media.Geometry"/>.
/// </summary>
public static class TextAlignment
{
    /// <summary>
    /// <see cref="Left"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(TextAlignment), 0)]
    [GeometrySource("F1 M 72.000,88.000 L 24.000,88.000 L 24.000,100.000 L 72.000,100.000 L 72.000,88.000 Z M 72.000,48.000 L 24.000,48.000 L 24.000,60.000 L 72.000,60.000 L 72.000,48.000 Z M 104.000,68.000 L 24.000,68.000 L 24.000,80.000 L 104.000,80.000 L 104.000,68.000 Z M 104.000,40.000 L 24.000,40.000 L 24.000,28.000 L 104.000,28.000 L 104.000,40.000 Z")]
    public sealed class Left : GeometryMarkup<Left>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Left"/> class.
        /// </summary>
        public Left() { }
    }

    /// <summary>
    /// <see cref="Center"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(TextAlignment), 1)]
    [GeometrySource("F1 M 88.000,88.000 L 40.000,88.000 L 40.000,100.000 L 88.000,100.000 L 88.000,88.000 Z M 88.000,48.000 L 40.000,48.000 L 40.000,60.000 L 88.000,60.000 L 88.000,48.000 Z M 104.000,68.000 L 24.000,68.000 L 24.000,80.000 L 104.000,80.000 L 104.000,68.000 Z M 104.000,40.000 L 24.000,40.000 L 24.000,28.000 L 104.000,28.000 L 104.000,40.000 Z")]
    public sealed class Center : GeometryMarkup<Center>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Center"/> class.
        /// </summary>
        public Center() { }
    }

    /// <summary>
    /// <see cref="Right"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(TextAlignment), 2)]
    [GeometrySource("F1 M 104.000,88.000 L 56.000,88.000 L 56.000,100.000 L 104.000,100.000 L 104.000,88.000 Z M 104.000,48.000 L 56.000,48.000 L 56.000,60.000 L 104.000,60.000 L 104.000,48.000 Z M 104.000,68.000 L 24.000,68.000 L 24.000,80.000 L 104.000,80.000 L 104.000,68.000 Z M 104.000,40.000 L 24.000,40.000 L 24.000,28.000 L 104.000,28.000 L 104.000,40.000 Z")]
    public sealed class Right : GeometryMarkup<Right>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Right"/> class.
        /// </summary>
        public Right() { }
    }

    /// <summary>
    /// <see cref="Justified"/> geometry and drawing.
    /// </summary>
    [SetAttribute(typeof(TextAlignment), 3)]
    [GeometrySource("F1 M 104.000,88.000 L 24.000,88.000 L 24.000,100.000 L 104.000,100.000 L 104.000,88.000 Z M 104.000,48.000 L 24.000,48.000 L 24.000,60.000 L 104.000,60.000 L 104.000,48.000 Z M 104.000,68.000 L 24.000,68.000 L 24.000,80.000 L 104.000,80.000 L 104.000,68.000 Z M 104.000,40.000 L 24.000,40.000 L 24.000,28.000 L 104.000,28.000 L 104.000,40.000 Z")]
    public sealed class Justified : GeometryMarkup<Justified>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Justified"/> class.
        /// </summary>
        public Justified() { }
    }
}
