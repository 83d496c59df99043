/*
 * Edits a narratives print section. InitializeUI copies the section's enum and integer settings
 * into combo boxes by index, and each SelectionChanged handler casts the chosen index back into
 * the section, so the order of the combo items must match the enum values. The notes colour is
 * converted between the picker's Color and the model's ColorInfo, with null carrying through both
 * ways. The page-break label names the library's report item type when one is available.
 */
using System.Windows.Controls;
using System.Windows.Media;

using Xceed.Wpf.Toolkit;

using BriroZo.Core;
using BriroZo.Core.Media;
using BriroZo.Wpf.Controls;

using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for NarrativesSectionEditor.xaml
/// </summary>
public partial class NarrativesSectionEditor
{
	public NarrativesSectionEditor( NarrativesSection narrativesSection )
	{
		DataContext = narrativesSection;
		NarrativesSection = narrativesSection;

		InitializeComponent();
		// This runs after InitializeComponent because it sets properties on named controls created
		// there.
		InitializeUI();
	}

	public NarrativesSection NarrativesSection { get; }

	private void InitializeUI()
	{
		// A Library context is used directly, a Report context supplies its Library, and anything
		// else, including a missing owning collection, gives null.
		Library? library = NarrativesSection.OwningCollection?.PrintConfiguration.Context switch
		{
			Library contextLibrary => contextLibrary,
			Report    report       => report.Library,
			_                      => null,
		};

		// A null or empty ReportItemType falls back to "Root Category". For example, "Room" yields
		// the label "Page-break Before Each Room:".
		string itemType = library?.ReportItemType is {Length: > 0} ? library.ReportItemType : "Root Category";

		LabeledItemPanel.SetLabel( PageBreakBeforeRootCategoriesCheckBox, $"Page-break Before Each {itemType}:" );

		// Setting SelectedIndex here may raise the SelectionChanged handlers, which write the same
		// value back to the section.
		NarrativeTextStyleCombo.SelectedIndex  = (int)NarrativesSection.NarrativeTextStyle;
		NarrativeColorStyleCombo.SelectedIndex = (int)NarrativesSection.NarrativeColorStyle;
		PageBreakStyleCombo.SelectedIndex      = (int)NarrativesSection.PageBreakStyle;
		// ImagesPerRow is used directly as an index, so the first combo item stands for 0.
		ImagesPerRowCombo.SelectedIndex        = NarrativesSection.ImagesPerRow;

		NotesColorPicker.SelectedColor         = NarrativesSection.NotesColorInfo?.ConvertTo<Color>();
	}

	private void NarrativeTextStyleCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
	{
		NarrativesSection.NarrativeTextStyle = (NarrativeTextStyle)NarrativeTextStyleCombo.SelectedIndex;
	}

	private void NarrativeColorStyleCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
	{
		NarrativesSection.NarrativeColorStyle = (NarrativeColorStyle)NarrativeColorStyleCombo.SelectedIndex;
	}

	private void PageBreakStyleCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
	{
		NarrativesSection.PageBreakStyle = (NarrativePageBreakStyle)PageBreakStyleCombo.SelectedIndex;
	}

	private void ImagesPerRowCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
	{
		// With nothing selected, SelectedIndex is -1, and that value is what gets stored.
		NarrativesSection.ImagesPerRow = ImagesPerRowCombo.SelectedIndex;
	}

	private void NotesColorPicker_SelectedColorChanged( object sender, System.Windows.RoutedPropertyChangedEventArgs<Color?> e )
	{
		NarrativesSection.NotesColorInfo = NotesColorPicker.SelectedColor?.ConvertTo<ColorInfo>();
	}
}
