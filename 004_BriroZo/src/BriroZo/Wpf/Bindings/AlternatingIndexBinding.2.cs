/*
 * Binds to the templated parent's ItemsControl.AlternationIndex, giving an item's position in the
 * alternation cycle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

public class AlternatingIndexBinding : Binding
{
    public AlternatingIndexBinding()
    {
        RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent);
        Path = new PropertyPath(ItemsControl.AlternationIndexProperty);
    }
}
