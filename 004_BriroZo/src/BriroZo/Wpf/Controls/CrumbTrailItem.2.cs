/*
 * A ContentControl used as the CrumbTrail item container, whose static constructor keys its
 * default style to its own type.
 */
namespace BriroZo.Wpf.Controls;

// CrumbTrail item container
public class CrumbTrailItem : ContentControl
{
	#region Constructors

	static CrumbTrailItem()
	{
		DefaultStyleKeyProperty.OverrideMetadata(typeof(CrumbTrailItem), new FrameworkPropertyMetadata(typeof(CrumbTrailItem)));
	}

	#endregion Constructors
}
