/*
 * Shows or hides estimate fields depending on whether the panel edits a template. It also supplies
 * the visibility of the proposal ID to a XAML converter.
 */
using BriroZo.Core;
using System.Windows;
using BriroZo.Wpf.Controls;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for EstimateDetailsPanel.xaml
/// </summary>
public partial class EstimateDetailsPanel : LabeledItemPanel
{
    /// <summary>
    /// Defaults to false. The callback runs only when the value changes, so TitleTextBox keeps its
    /// markup visibility until IsTemplate is first set to true.
    /// </summary>
    public static readonly DependencyProperty IsTemplateProperty =
        DependencyProperty.Register(nameof(IsTemplate), typeof(bool), typeof(EstimateDetailsPanel),
            new FrameworkPropertyMetadata(false,
                (d, e) => ((EstimateDetailsPanel)d).UpdateTemplateFields()));

    public bool IsTemplate
    {
        get => (bool)GetValue(IsTemplateProperty);
        set => SetValue(IsTemplateProperty, value);
    }

    public EstimateDetailsPanel() => InitializeComponent();

    private void UpdateTemplateFields()
    {
        TitleTextBox.Visibility = IsTemplate ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Used by XAML converter
    /// </summary>
    [InUse("GetProposalIdVisibility", "Used by XAML converter")]
    private object GetProposalIdVisibility(object[] values)
    {
        // Expects exactly two booleans. Example: [true, false] gives Visible. Null, a wrong
        // length, a non-bool value, or [true, true] all give Collapsed.
        if (values != null && values.Length == 2 &&
            values[0] is bool estimateProposal && estimateProposal &&
            values[1] is bool template && !template)
        {
            return Visibility.Visible;
        }
        return Visibility.Collapsed;
    }
}
