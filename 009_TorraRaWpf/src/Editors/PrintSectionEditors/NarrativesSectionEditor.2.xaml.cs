/*
 * Connects a print configuration's narratives section to its editor controls. InitializeUI copies
 * the section's values into the controls once, and each change handler writes the control's new
 * value straight back to the section, so there is no separate save step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TorraRa.Model.Printing;
using BriroZo.Core;
using BriroZo.Core.Media;
using Xceed.Wpf.Toolkit;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for NarrativesSectionEditor.xaml
/// </summary>
public partial class NarrativesSectionEditor : DockPanel
{
    public NarrativesSectionEditor(NarrativesSection narrativesSection)
    {
        DataContext = narrativesSection;
        NarrativesSection = narrativesSection;
        InitializeComponent();
        InitializeUI();
    }

    public NarrativesSection NarrativesSection { get; }

    private void InitializeUI()
    {
        // Combo positions mirror the enum values: the selected index is cast directly to and from
        // the enum, so item order in the markup must follow the enum order.
        NarrativeTextStyleCombo.SelectedIndex = (int)NarrativesSection.NarrativeTextStyle;
        NarrativeColorStyleCombo.SelectedIndex = (int)NarrativesSection.NarrativeColorStyle;
        // The index is the count itself, so ImagesPerRow 2 selects the third item.
        ImagesPerRowCombo.SelectedIndex = NarrativesSection.ImagesPerRow;
        InspectorNotesColorPicker.SelectedColor = NarrativesSection.InspectorNotesColorInfo?.ConvertTo<Color>();
    }

    private void NarrativeTextStyleCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) => 
        NarrativesSection.NarrativeTextStyle = (NarrativeTextStyle)NarrativeTextStyleCombo.SelectedIndex;

    private void NarrativeColorStyleCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) => 
        NarrativesSection.NarrativeColorStyle = (NarrativeColorStyle)NarrativeColorStyleCombo.SelectedIndex;

    private void ImagesPerRowCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) => 
        NarrativesSection.ImagesPerRow = ImagesPerRowCombo.SelectedIndex;

    private void InspectorNotesColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e) => 
        NarrativesSection.InspectorNotesColorInfo = InspectorNotesColorPicker.SelectedColor?.ConvertTo<ColorInfo>();
}
