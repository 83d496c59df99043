/*
 * Base for box-shaped annotations, adding width, height, fill and stroke colours and stroke
 * thickness to Annotation's position and rotation. Unset values read as their type's default
 * through GetProperty, unlike the fallbacks in TextAnnotation.
 */
using BriroZo.Core.Media;

namespace BriroZo.Model;

public abstract class ShapeAnnotation : Annotation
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
