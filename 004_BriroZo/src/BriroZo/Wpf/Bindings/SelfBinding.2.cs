using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Binds the path of type <see cref="string"/> to the same <see cref="FrameworkElement"/> it is declared within. This class sets
/// <see cref="Binding.RelativeSource">RelativeSource</see> to <see cref="RelativeSourceMode.Self">Self</see>.<br/>
/// Often used when embedding custom <see cref="SelfBinding"/> to a <see cref="Style"/>, <see cref="ControlTemplate"/> or <see cref="ItemsControl.ItemTemplate">DataTemplate</see>
/// to relate to the containing <see cref="FrameworkElement"/>.
/// </summary>
public class SelfBinding : Binding
{
    /// <summary>
    /// The path resolves on the element carrying the binding, not on its DataContext. For example,
    /// SelfBinding("ActualWidth") reads the element's own width.
    /// </summary>
    public SelfBinding() => RelativeSource = new RelativeSource(RelativeSourceMode.Self);
    public SelfBinding(string path) : this() => Path = new PropertyPath(path);
    public SelfBinding(DependencyProperty property) : this() => Path = new PropertyPath(property);
}
