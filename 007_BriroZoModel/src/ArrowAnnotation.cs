/*
 * Arrow annotation, persisted under the key "arrow". It has the same size, fill, stroke and
 * thickness values as ShapeAnnotation but derives straight from Annotation, so shape-typed code
 * does not cover it.
 */
using BriroZo.Core.Json;
using BriroZo.Core.Media;

namespace BriroZo.Model;

[TypePersistenceKey("arrow")]
public sealed class ArrowAnnotation : Annotation
{
    public double Width
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }

    public double Height
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }

    public ColorInfo FillColor
    {
        get => GetProperty<ColorInfo>();
        set => SetProperty(value);
    }

    public ColorInfo StrokeColor
    {
        get => GetProperty<ColorInfo>();
        set => SetProperty(value);
    }

    public double StrokeThickness
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }
}
