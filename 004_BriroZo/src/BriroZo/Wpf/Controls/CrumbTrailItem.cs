using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Item for <see cref="CrumbTrail"/>.
/// </summary>
/// <seealso cref="BriroZo.Wpf.Controls.CrumbTrail">BriroZo.Wpf.Controls.CrumbTrail</seealso>
/// <seealso cref="System.Windows.Controls.ContentControl"/>
public class CrumbTrailItem : ContentControl
{
	static CrumbTrailItem()
	{
		// Makes CrumbTrailItem use its own default style instead of the ContentControl one.
		DefaultStyleKeyProperty.OverrideMetadata(
			typeof(CrumbTrailItem),
			new FrameworkPropertyMetadata(typeof(CrumbTrailItem))
		);
	}
}
