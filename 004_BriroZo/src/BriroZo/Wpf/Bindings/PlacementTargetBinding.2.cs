/*
 * Binds to the PlacementTarget of the nearest ancestor ContextMenu.
 */
using System.Windows.Controls;

namespace BriroZo.Wpf.Bindings;

public class PlacementTargetBinding : RelativeBinding
{
    public PlacementTargetBinding() : base (typeof (ContextMenu), nameof (ContextMenu.PlacementTarget))
    {
            
    }
}
