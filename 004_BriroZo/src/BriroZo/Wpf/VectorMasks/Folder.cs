namespace BriroZo.Wpf.VectorMasks;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

/// <summary>
/// <see cref="Folder"/> defines WPF vector mask such as can be used by <see cref="System.Windows.Media.GeometryDrawing"/> or as a direct <see cref="System.Windows.Media.Geometry"/>.
/// </summary>
public static class Folder
{
    /// <summary>
    /// <see cref="Outlined"/> geometry and drawing.
    /// </summary>
    public static class Outlined
    {
        /// <summary>
        /// <see cref="Open"/> geometry and drawing.
        /// </summary>
        [GeometrySource("F1 M 110.858,89.639 C 110.469,90.911 108.890,92.000 107.871,92.000 L 82.000,92.000 L 22.058,92.000 L 33.142,59.171 C 33.531,57.900 35.110,56.811 36.129,56.811 L 121.942,56.811 L 110.858,89.639 Z M 21.063,34.000 L 46.789,34.000 L 58.789,42.000 L 106.937,42.000 C 107.523,42.000 108.000,42.477 108.000,43.063 L 108.000,52.811 L 36.129,52.811 C 33.245,52.811 30.195,55.134 29.317,58.000 L 20.000,85.592 L 20.000,35.063 C 20.000,34.477 20.477,34.000 21.063,34.000 Z M 122.129,52.811 L 112.000,52.811 L 112.000,43.063 C 112.000,40.267 109.733,38.000 106.937,38.000 L 60.000,38.000 L 48.000,30.000 L 21.063,30.000 C 18.267,30.000 16.000,32.267 16.000,35.063 L 16.000,90.937 C 16.000,93.733 18.267,96.000 21.063,96.000 L 21.871,96.000 L 106.937,96.000 L 107.871,96.000 C 110.755,96.000 113.805,93.677 114.683,90.811 L 125.762,58.000 C 126.640,55.134 125.013,52.811 122.129,52.811 Z")]
        public sealed class Open : GeometryMarkup<Open>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Open"/> class.
            /// </summary>
            public Open() { }
        }

        /// <summary>
        /// <see cref="Closed"/> geometry and drawing.
        /// </summary>
        [GeometrySource("F1 M 108.000,90.937 C 108.000,91.523 107.523,92.000 106.937,92.000 L 21.063,92.000 C 20.477,92.000 20.000,91.523 20.000,90.937 L 20.000,35.063 C 20.000,34.477 20.477,34.000 21.063,34.000 L 46.789,34.000 L 58.789,42.000 L 106.937,42.000 C 107.523,42.000 108.000,42.477 108.000,43.063 L 108.000,90.937 Z M 106.937,38.000 L 60.000,38.000 L 48.000,30.000 L 21.063,30.000 C 18.267,30.000 16.000,32.267 16.000,35.063 L 16.000,90.937 C 16.000,93.733 18.267,96.000 21.063,96.000 L 106.937,96.000 C 109.733,96.000 112.000,93.733 112.000,90.937 L 112.000,43.063 C 112.000,40.267 109.733,38.000 106.937,38.000 Z")]
        public sealed class Closed : GeometryMarkup<Closed>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Closed"/> class.
            /// </summary>
            public Closed() { }
        }
    }

    /// <summary>
    /// <see cref="Solid"/> geometry and drawing.
    /// </summary>
    public static class Solid
    {
        /// <summary>
        /// <see cref="Open"/> geometry and drawing.
        /// </summary>
        [GeometrySource("F1 M 21.063,34.000 L 46.789,34.000 L 58.789,42.000 L 106.937,42.000 C 107.523,42.000 108.000,42.477 108.000,43.063 L 108.000,52.811 L 36.129,52.811 C 33.245,52.811 30.195,55.134 29.317,58.000 L 20.000,85.592 L 20.000,35.063 C 20.000,34.477 20.477,34.000 21.063,34.000 Z M 122.129,52.811 L 112.000,52.811 L 112.000,43.063 C 112.000,40.267 109.733,38.000 106.937,38.000 L 60.000,38.000 L 48.000,30.000 L 21.063,30.000 C 18.267,30.000 16.000,32.267 16.000,35.063 L 16.000,90.937 C 16.000,93.733 18.267,96.000 21.063,96.000 L 21.871,96.000 L 106.937,96.000 L 107.871,96.000 C 110.755,96.000 113.805,93.677 114.683,90.811 L 125.762,58.000 C 126.640,55.134 125.013,52.811 122.129,52.811 Z")]
        public sealed class Open : GeometryMarkup<Open>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Open"/> class.
            /// </summary>
            public Open() { }
        }

        /// <summary>
        /// <see cref="Closed"/> geometry and drawing.
        /// </summary>
        [GeometrySource("F1 M 106.937,96.000 L 21.063,96.000 C 18.267,96.000 16.000,93.733 16.000,90.937 L 16.000,35.063 C 16.000,32.267 18.267,30.000 21.063,30.000 L 48.000,30.000 L 60.000,38.000 L 106.937,38.000 C 109.733,38.000 112.000,40.267 112.000,43.063 L 112.000,90.937 C 112.000,93.733 109.733,96.000 106.937,96.000 Z")]
        public sealed class Closed : GeometryMarkup<Closed>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Closed"/> class.
            /// </summary>
            public Closed() { }
        }
    }
}
