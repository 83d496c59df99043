using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Gets <see cref="FocusManager.FocusedElement">FocusedElement</see> on the first parent <see cref="Window"/>.
/// </summary>
public sealed class FocusedElementBinding : Binding
{
    public FocusedElementBinding()
    {
        // FocusedElement is read from the nearest Window ancestor, which is that window's focus
        // scope.
        Path = new PropertyPath(FocusManager.FocusedElementProperty);
        RelativeSource = new RelativeSource
        {
                AncestorType = typeof(Window),
        };
    }
}
