/*
 * Arrow annotation saved under the key "arrow". It has the same size, colour and stroke values as
 * ShapeAnnotation but derives directly from Annotation, so a ShapeAnnotation check will not match
 * it. Null colours are returned without a default.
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

    public ColorInfo? FillColor
    {
        get => GetProperty<ColorInfo?>();
        set => SetProperty(value);
    }

    public ColorInfo? StrokeColor
    {
        get => GetProperty<ColorInfo?>();
        set => SetProperty(value);
    }

    public double StrokeThickness
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }
}
