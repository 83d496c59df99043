using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Wpf.ObservableStructs;

public class ObservablePoint : ObservableObject
{
    private double _x;
    private double _y;

    /// <summary>
    /// Creates a new <see cref="ObservablePoint"/>.
    /// The <see cref="PropertyChangedEventHandler"/> is important, as it is passed ot the parent observable object.
    /// <br />
    /// This is necessary, so that instances do not need to duplicate code and can be very lightweight.
    /// </summary>
    public ObservablePoint(PropertyChangedEventHandler? eventHandler = null)
    {
        // With no handler, nothing is subscribed at construction.
        if (eventHandler is not null)
        {
            PropertyChanged += eventHandler;
        }
    }
    /// <summary>
    /// Point and Vector are structs, so the result is a snapshot, and later changes to X or Y do
    /// not reach it.
    /// </summary>
    public static implicit operator Point(ObservablePoint pointDelegate) => new()
        { X = pointDelegate.X, Y = pointDelegate.Y };
    public static implicit operator Vector(ObservablePoint pointDelegate) => new()
        { X = pointDelegate.X, Y = pointDelegate.Y };
    
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public double X
    {
        get => _x;
        set => SetProperty(value, ref _x);
    }
    
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public double Y
    {
        get => _y;
        set => SetProperty(value, ref _y);
    }
}
