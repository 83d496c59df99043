/*
 * Adds an OutlineWidth value on top of ShapeAnnotation, for the ellipse and rectangle annotations.
 */
namespace BriroZo.Model;

public abstract class OutlinedShapeAnnotation : ShapeAnnotation
{
    public double OutlineWidth
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }
}
