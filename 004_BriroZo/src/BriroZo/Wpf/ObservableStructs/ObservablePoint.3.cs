/*
 * Holds an X/Y pair whose setters go through the inherited SetProperty, so PropertyChanged
 * subscribers (one can be attached in the constructor) can follow edits; implicit conversions give
 * WPF Point or Vector copies of the current coordinates.
 */
using System.ComponentModel;
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Wpf.ObservableStructs;

public class ObservablePoint : ObservableObject
{
    private double _x;
    private double _y;

    public ObservablePoint(PropertyChangedEventHandler eventHandler = null)
    {
        if (eventHandler != null)
            PropertyChanged += eventHandler;
    }

    public double X
    {
        get => _x;
        set => SetProperty(value, ref _x);
    }

    public double Y
    {
        get => _y;
        set => SetProperty(value, ref _y);
    }

    public static implicit operator Point(ObservablePoint pointDelegate) => new()
    {
        X = pointDelegate.X, Y = pointDelegate.Y
    };

    public static implicit operator Vector(ObservablePoint pointDelegate) => new()
    {
        X = pointDelegate.X, Y = pointDelegate.Y
    };
}
