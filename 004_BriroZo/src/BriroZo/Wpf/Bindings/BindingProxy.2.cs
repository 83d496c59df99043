using System.Windows;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// A proxy that may be used to access datacontext and binding bindingSource from outside the visual tree.
/// Extended:
///		Value via dependency property
///		Default constructor for complex child declaration syntax
///		Constructor with value 
///		Creates new instances of proxy on Freezable.Clone()
/// </summary>
public class BindingProxy : Freezable
{
    /// <summary>
    /// As a Freezable in resources, the proxy receives the inheritance context, so bindings on
    /// Value can resolve the DataContext outside the visual tree.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(BindingProxy), new FrameworkPropertyMetadata(null));

    public BindingProxy()
    {
            
    }
    public BindingProxy(object? value) => Value = value;

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Freezable cloning needs a fresh instance of this exact type; Freezable copies the property
    /// values afterwards.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
        return new BindingProxy ();
    }
}
