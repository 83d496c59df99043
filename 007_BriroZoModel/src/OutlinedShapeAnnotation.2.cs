/*
 * Abstract shape base that adds OutlineWidth for the ellipse and rectangle annotations.
 */
namespace BriroZo.Model;

public abstract class OutlinedShapeAnnotation
    : ShapeAnnotation
{
    public double OutlineWidth
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }
}
