/*
 * A small colored Border that shows the color of a narrative's type. The static constructor gives
 * every indicator a default minimum size of 7 by 7 and stretches it vertically. A XAML multi-value
 * converter calls NarrativeToNarrativeTypeColor to turn the bound narrative into a brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BriroZo.Wpf.Converters;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// A colored square that indicates a <see cref="Narrative"/>'s <see cref="NarrativeType"/>.
/// </summary>
public partial class NarrativeTypeIndicator : Border
{
	static NarrativeTypeIndicator()
	{
		MinWidthProperty.OverrideMetadata(typeof(NarrativeTypeIndicator), new FrameworkPropertyMetadata(7d));
		MinHeightProperty.OverrideMetadata(typeof(NarrativeTypeIndicator), new FrameworkPropertyMetadata(7d));
		VerticalAlignmentProperty.OverrideMetadata(typeof(NarrativeTypeIndicator), new FrameworkPropertyMetadata(VerticalAlignment.Stretch));
	}

	public NarrativeTypeIndicator()
	{
		InitializeComponent();
	}

	[InUse("NarrativeToNarrativeTypeColor", "Used by XAML converter")]
	private object NarrativeToNarrativeTypeColor(object[] values)
	{
		// Falls back to black when the first value is not a Narrative, or when the narrative has
		// no type or its type has no color.
		return values[0] is Narrative narrative && narrative.NarrativeType?.ColorInfo is { } color ? ColorInfoToBrushConverter.Convert(color) : Brushes.Black;
	}
}
