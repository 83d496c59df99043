/*
 * Edits a summary print section. SummarySectionNarrativeType wraps one narrative type as a
 * checkable list row, and its IsIncluded property reads and writes whether the row's name is in
 * the section's NarrativeTypes. The editor lists the context's defined and undefined narrative
 * types and mirrors the style settings through combo indexes. Inclusion can be toggled by the
 * ItemChosen or ToggleItem commands, by a key press, or by a click on a row's checkbox area.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Commands;

using TorraRa.Model;
using TorraRa.Model.Printing;
using Xceed.Wpf.Toolkit;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
	public class SummarySectionNarrativeType : ObservableObject, ICheckable
	{
		public SummarySectionNarrativeType( SummarySection summarySection, NarrativeType narrativeType )
		{
			SummarySection = summarySection;
			Name  = narrativeType.Name;
			Color = new SolidColorBrush( narrativeType.ColorInfo.ConvertTo<Color>() );
		}

  		private SummarySection SummarySection { get; }

		public string Name  { get; }
		public Brush  Color { get; }

		/// <summary>
		/// Inclusion is stored only as the name, so two narrative types that share a name also
		/// share one checked state.
		/// </summary>
		public bool IsIncluded
		{
			get => SummarySection.NarrativeTypes.Contains( Name );
			set
			{
				if( value )
					SummarySection.NarrativeTypes.Add( Name );
				else
					SummarySection.NarrativeTypes.Remove( Name );

				// The change is raised explicitly because the state lives in the section, not in a
				// field of this object.
				NotifyPropertyChanged( nameof(IsIncluded ));
			}
		}

		/// <summary>
		/// The explicit ICheckable implementation lets generic checkbox handling drive IsIncluded.
		/// </summary>
		bool ICheckable.IsChecked { get => IsIncluded; set => IsIncluded = value; }
	}

	/// <summary>
	/// Interaction logic for SummarySectionEditor.xaml
	/// </summary>
	public partial class SummarySectionEditor
	{
		private void InitializeCommands()
		{
			// Both commands share one handler, which hands off to
			// NarrativeTypesListBox.ToggleSelection.
			NarrativeTypesListBox.CommandBindings
				.Add( CommonCommands.ItemChosen, ToggleNarrativeType_Executed )
				.Add( CommonCommands.ToggleItem, ToggleNarrativeType_Executed );

		}

		private void ToggleNarrativeType_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			e.Handled = true;
			NarrativeTypesListBox.ToggleSelection();
		}

		public SummarySectionEditor( SummarySection summarySection )
		{
			DataContext = summarySection;
			SummarySection = summarySection;

			InitializeComponent();
			InitializeUI();

			// Bindings are added after InitializeComponent because NarrativeTypesListBox is
			// created there.
			InitializeCommands();
		}

		private void InitializeUI()
		{
			// If there is no owning collection, or the context is not a Context, the list box gets
			// no items source.
			if( SummarySection.OwningCollection?.PrintConfiguration.Context is Context context )
			{
				// Union drops duplicates and keeps defined types ahead of undefined ones. Each
				// type is wrapped once, so the rows are built only here.
				ImmutableList<SummarySectionNarrativeType> allNarrativeTypes = [ ..context.NarrativeTypes.Union( context.GetUndefinedNarrativeTypes() )
					.Select( nt => new SummarySectionNarrativeType( SummarySection, nt ) )];

				NarrativeTypesListBox.ItemsSource = allNarrativeTypes;
			}

			NarrativeTextStyleCombo.SelectedIndex  = (int)SummarySection.NarrativeTextStyle;
			NarrativeColorStyleCombo.SelectedIndex = (int)SummarySection.NarrativeColorStyle;
			PageBreakStyleCombo.SelectedIndex      = (int)SummarySection.PageBreakStyle;
			ImagesPerRowCombo.SelectedIndex        = SummarySection.ImagesPerRow;
		}

		public SummarySection SummarySection { get; }

		private void NarrativeTextStyleCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			SummarySection.NarrativeTextStyle = (NarrativeTextStyle)NarrativeTextStyleCombo.SelectedIndex;
		}

		private void NarrativeColorStyleCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			SummarySection.NarrativeColorStyle = (NarrativeColorStyle)NarrativeColorStyleCombo.SelectedIndex;
		}

		private void PageBreakStyleCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			SummarySection.PageBreakStyle = (NarrativePageBreakStyle)PageBreakStyleCombo.SelectedIndex;
		}

		private void ImagesPerRowCombo_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			SummarySection.ImagesPerRow = ImagesPerRowCombo.SelectedIndex;
		}

		/// <summary>
		/// A click on the checkbox of a row that is already selected toggles the whole selection
		/// and consumes the click. Any other row flips alone. For example, with A and B selected,
		/// clicking A's box calls ToggleSelection, while clicking C's box flips only C.
		/// </summary>
		private void CheckBoxArea_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			if( sender is not FrameworkElement fe || fe.DataContext is not SummarySectionNarrativeType summarySectionNarrativeType )
				return;

			if( fe.FindAncestorOfType<ListBox>() is {} parentListBox && parentListBox.SelectedItems.Contains( summarySectionNarrativeType ) &&
				fe.FindAncestorOfType<ISupportsToggleSelection>() is { } collection )
			{
				e.Handled = true;
				collection.ToggleSelection();
				return;
			}

			summarySectionNarrativeType.IsIncluded = !summarySectionNarrativeType.IsIncluded;
		}

		private void NarrativeTypesListBox_PreviewKeyDown( object sender, KeyEventArgs e )
		{
			// Handled takes the result of TryRespondToKeyEvent, so keys it does not respond to
			// still reach the list box.
			e.Handled = CommonCommands.ToggleItem.TryRespondToKeyEvent( e, this );
		}
	}
}
