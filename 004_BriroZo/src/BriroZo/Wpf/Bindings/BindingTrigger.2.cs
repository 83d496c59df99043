using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Used to bind for updating a binding that doesn't have <see cref="INotifyPropertyChanged"/> implemented
/// </summary>
public class BindingTrigger : INotifyPropertyChanged
{
    #region EVENTS
    public event PropertyChangedEventHandler? PropertyChanged;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Bind this to your shitty <see cref="Binding"/>
    /// </summary>
    public Binding Binding { get; }

    /// <summary>
    /// Triggers update of <see cref="Binding"/>.<br/>
    /// Refreshes <see cref="Binding"/> on <see cref="FrameworkElement"/> and <see cref="Control"/>.
    /// Has no effect on <see cref="DependencyObject"/> - use <see cref="DependencyObject.CoerceValue">CoerceValue</see>.
    /// </summary>
    /// <example>
    /// <code language=¨csharp¨>
    /// var dataRangeTrigger = new BindingTrigger();
    /// var box = new TextBox();
    /// BindingOperations.SetBinding(box, TextBox.TextProperty, dataRangeTrigger.Binding);
    /// 
    /// //Later when DataRange changed or something
    /// dataRangeTrigger.Refresh();
    /// //Manually updates the binding target
    /// </code>
    /// </example>
    public void Refresh() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
    /// <summary>
    /// Never assigned, so it is always null. Bound targets receive null, or whatever the converter
    /// set on Binding makes of it.
    /// </summary>
    public object Value { get; }
    #endregion

    public BindingTrigger()
    {
        // Source is this instance, so any target holding the binding keeps the trigger reachable.
        // Refresh raises PropertyChanged for Value, which makes every such target read it again.
        Binding = new Binding
        {
            Source = this,
            Path = new PropertyPath(nameof(Value)),
        };
    }
}
