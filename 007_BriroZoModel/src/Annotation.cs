/*
 * Base for all image annotations: a Position and a Rotation angle, held through
 * ObservableStorage's GetProperty and SetProperty instead of fields.
 */
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Model;

public abstract class Annotation : ObservableStorage
{
    protected Annotation()
    {
    }

    public Point Position
    {
        get => GetProperty<Point>();
        set => SetProperty(value);
    }

    public double Rotation
    {
        get => GetProperty<double>();
        set => SetProperty(value);
    }
}
