/*
 * Holds one building mask, declared without a Set attribute.
 */
using System.Windows;

using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;


namespace BriroZo.Wpf.VectorMasks;


public static class Building
{
    /// <summary>
    /// The last subpath is the outline: a tall block (x 22..64, top at y 16), a lower block
    /// reaching x 106 (top at y 52), a base strip from x 16 to 112 at y 106..112, and a door notch
    /// at x 38..49. The fourteen 12-unit window squares are traced in the opposite direction to the
    /// outline, so F1 (nonzero) fill cuts them out as holes.
    /// </summary>
    [GeometrySource( "F1 M 100.007,69.955 L 88.000,69.955 L 88.000,57.962 L 100.007,57.962 L 100.007,69.955 Z M 100.007,87.945 L 88.000,87.945 L 88.000,75.952 L 100.007,75.952 L 100.007,87.945 Z M 100.007,105.269 L 88.000,105.269 L 88.000,93.275 L 100.007,93.275 L 100.007,105.269 Z M 82.003,69.955 L 69.997,69.955 L 69.997,57.962 L 82.003,57.962 L 82.003,69.955 Z M 82.003,87.945 L 69.997,87.945 L 69.997,75.952 L 82.003,75.952 L 82.003,87.945 Z M 82.003,105.269 L 69.997,105.269 L 69.997,93.275 L 82.003,93.275 L 82.003,105.269 Z M 58.003,33.975 L 45.997,33.975 L 45.997,21.982 L 58.003,21.982 L 58.003,33.975 Z M 58.003,51.965 L 45.997,51.965 L 45.997,39.972 L 58.003,39.972 L 58.003,51.965 Z M 58.003,69.955 L 45.997,69.955 L 45.997,57.962 L 58.003,57.962 L 58.003,69.955 Z M 58.003,87.945 L 45.997,87.945 L 45.997,75.952 L 58.003,75.952 L 58.003,87.945 Z M 40.000,33.975 L 27.993,33.975 L 27.993,21.982 L 40.000,21.982 L 40.000,33.975 Z M 40.000,51.965 L 27.993,51.965 L 27.993,39.972 L 40.000,39.972 L 40.000,51.965 Z M 40.000,69.955 L 27.993,69.955 L 27.993,57.962 L 40.000,57.962 L 40.000,69.955 Z M 40.000,87.945 L 27.993,87.945 L 27.993,75.952 L 40.000,75.952 L 40.000,87.945 Z M 106.003,105.935 L 106.003,51.965 L 64.000,51.965 L 64.000,15.985 L 21.997,15.985 L 21.997,105.935 L 16.000,105.935 L 16.000,111.932 L 37.988,111.932 L 37.988,93.942 L 49.115,93.942 L 49.115,111.932 L 112.000,111.932 L 112.000,105.935 L 106.003,105.935 Z" )]
    public sealed class Commercial : GeometryMarkup< Commercial >
    {
    }
}
