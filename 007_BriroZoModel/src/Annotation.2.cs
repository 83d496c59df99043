/*
 * Abstract base for annotations, with a position and a rotation kept by the ObservableStorage
 * base.
 */
using System.Windows;

using BriroZo.Core;

namespace BriroZo.Model;

public abstract class Annotation :
    ObservableStorage
{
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

    protected Annotation() { }
}
