/*
 * Defines three annotation shapes, an arrow, a box and a circle, as sealed nested markup classes.
 * Each carries its geometry as path data in an attribute rather than in code.
 */
using System.Windows;
using BriroZo.Wpf.Attributes;
using static BriroZo.Wpf.MarkupExtensions.GeometryMarkupBase;
using BriroZo.Wpf.MarkupExtensions;

namespace BriroZo.Wpf.VectorMasks;

public static class Annotation
{
    /// <summary>
    /// Set ties each shape to the Annotation group with a position number from 0 to 2. Each class
    /// names itself as GeometryMarkup's type argument.
    /// </summary>
    [Set(typeof(Annotation), 0)]
    [GeometrySource("M112,64L83,93L83,74L16,74L16,54L83,54L83,35z")]
    public sealed class Arrow : GeometryMarkup<Arrow> { }

    /// <summary>
    /// Box and Circle each hold two figures, an inner outline followed by an outer one.
    /// </summary>
    [Set(typeof(Annotation), 1)]
    [GeometrySource("M102,83.994L102,44.006C102,42.898 101.102,42 99.994,42L28.006,42C26.898,42 26,42.898 26,44.006L26,83.994C26,85.102 26.898,86 28.006,86L99.994,86C101.102,86 102,85.102 102,83.994z M102.918,96L25.082,96C20.066,96 16,91.934 16,86.918L16,41.082C16,36.066 20.066,32 25.082,32L102.918,32C107.934,32 112,36.066 112,41.082L112,86.918C112,91.934 107.934,96 102.918,96z")]
    public sealed class Box : GeometryMarkup<Box> { }

    [Set(typeof(Annotation), 2)]
    [GeometrySource("M64,34C43.013,34 26,47.431 26,64C26,80.569 43.013,94 64,94C84.987,94 102,80.569 102,64C102,47.431 84.987,34 64,34z M112,64C112,86.091 90.51,104 64,104C37.49,104 16,86.091 16,64C16,41.909 37.49,24 64,24C90.51,24 112,41.909 112,64z")]
    public sealed class Circle : GeometryMarkup<Circle> { }
}
