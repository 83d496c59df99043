using System.Windows;

namespace BriroZo.Wpf.Bindings;

public class BindingSource<T> : DependencyObject
{
    public BindingSource() { }
    public BindingSource(T value) => Value = value;

    /// <summary>
    /// Registered with property type T, so SetValue rejects values not assignable to T. The default
    /// is default(T).
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(T), typeof(BindingSource<T>),
            new FrameworkPropertyMetadata(default(T)));

    /// <summary>
    /// Gets or sets the value of the bound dependency property.
    /// </summary>
    public T Value
    {
        get => (T)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }
}
