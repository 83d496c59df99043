/*
 * Binds to PlacementTarget of the nearest ContextMenu ancestor.
 */
using System.Windows.Controls;

namespace BriroZo.Wpf.Bindings;

public class PlacementTargetBinding : RelativeBinding {
	public PlacementTargetBinding() : base(typeof(ContextMenu), "PlacementTarget") {
	}
}
