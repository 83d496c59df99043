using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Binds the property with the specified path to an object relative to a set <see cref="Type"/>.<br/>
/// Commonly used for <see cref="Type">Types</see> deriving from <see cref="FrameworkElement"/>.<br/>
/// This class defines:<br/>
///     * <see cref="RelativeSource.Mode">FindAncestor</see><br/>
///     * <see cref="RelativeSource.AncestorType">Specified through constructor</see><br/>
///     * <see cref="RelativeSource.AncestorLevel">1</see>
/// </summary>
public class RelativeBinding : Binding
{
    /// <summary>
    /// Without a Type no RelativeSource is set, so the binding resolves against the DataContext.
    /// </summary>
    public RelativeBinding() { }
    public RelativeBinding(Type type) => Type = type;
    public RelativeBinding(Type type, string path) : this(type) => Path = new PropertyPath(path);
    public RelativeBinding(Type type, DependencyProperty property) : this(type) => Path = new PropertyPath(property);

    /// <summary>
    /// Gets or sets the type of the <see cref="FrameworkElement"/> to be found in <see cref="Binding.RelativeSource"/>.
    /// </summary>
    public Type Type
    {
        // Null when no RelativeSource has been set yet.
        get => RelativeSource?.AncestorType;
        // Replaces the whole RelativeSource, so any earlier one is discarded and the level is
        // always 1, the nearest match.
        set => RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, value, 1);
    }
}
