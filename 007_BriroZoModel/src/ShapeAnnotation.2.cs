/*
 * Abstract base for sized annotations: width, height, optional fill and stroke colours, and stroke
 * thickness, all held by the ObservableStorage base through GetProperty and SetProperty.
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

    /// <summary>
    /// Unlike TextAnnotation, a null colour here is returned as null, with no default put in its
    /// place.
    /// </summary>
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
