/*
 * Colours a small indicator by a narrative's type: the static constructor gives the control a 7×7
 * minimum size and vertical stretch by default, and the XAML converter fills it from the bound
 * narrative's type colour.
 */
using BriroZo.Core;
using System.Windows;
using System.Windows.Media;
using BriroZo.Wpf.Converters;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

public partial class NarrativeTypeIndicator {

    static NarrativeTypeIndicator() {
        MinWidthProperty.OverrideMetadata(typeof(NarrativeTypeIndicator), new FrameworkPropertyMetadata(7.0));
        MinHeightProperty.OverrideMetadata(typeof(NarrativeTypeIndicator), new FrameworkPropertyMetadata(7.0));
        VerticalAlignmentProperty.OverrideMetadata(typeof(NarrativeTypeIndicator), new FrameworkPropertyMetadata(VerticalAlignment.Stretch));
    }

    #region Constructor

    public NarrativeTypeIndicator() {
        InitializeComponent();
    }

    #endregion

    #region Converters

    /// <summary>
    /// Returns black when the first value is not a Narrative, when it has no type, or when that
    /// type has no colour info; otherwise the colour info becomes a brush.
    /// </summary>
    [InUse(nameof(NarrativeToNarrativeTypeColor), "Used by XAML converter")]
    private object NarrativeToNarrativeTypeColor(object[] values)
        => values[0] is Narrative narrative && narrative.NarrativeType?.ColorInfo is { } colorInfo
            ? ColorInfoToBrushConverter.Convert(colorInfo)
            : Brushes.Black;
        
    #endregion
}
