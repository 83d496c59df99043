/*
 * Bare Selector subclass that adds no state or behavior of its own.
 */
using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.Controls;

public class XamlBasedSelector : Selector
{
    public XamlBasedSelector()
    {
        
    }
}
