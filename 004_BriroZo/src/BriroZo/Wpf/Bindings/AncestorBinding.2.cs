using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Provides a prepare configured binding with a source defining an <see cref="FrameworkElement"/> ancestor.
/// </summary>
public class AncestorBinding : Binding
{
    public AncestorBinding(Type ancestorType)
    {
        // Setting only AncestorType makes this a FindAncestor lookup at level 1, which finds the
        // nearest ancestor of that type.
        RelativeSource = new RelativeSource { AncestorType = ancestorType };
    }

    public AncestorBinding(Type ancestorType, string path) : this(ancestorType)
    {
        Path = new PropertyPath(path);
    }

    public AncestorBinding(Type ancestorType, DependencyProperty property) : this(ancestorType)
    {
        Path = new PropertyPath(property);
    }
}
