using TorraRa.Plugins;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Dialogs;
using TorraRa.Model;
using TorraRa.Wpf.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;

namespace TorraRa.Wpf.TabbedEditors.Tabs;


/// <summary>
/// Interaction logic for NarrativeTab.xaml
/// </summary>
public partial class NarrativeTab : CustomTabItemBase, ISupportsIsDirtyCheck, ISupportsFocusFirst
{
	// MARK: - Initialization -

	/// <summary>
	/// Initialize a new instance using the specified Narrative.
	/// </summary>
	public NarrativeTab(Narrative narrative)
	{
		Narrative = narrative;
		DataContext = narrative;

		// track whether the user changed the Summary or the NarrativeType outside the tab (including NarrativeTypeDialog's Rename/Remove/Merge)
		// we use a weak reference to ensure this does not prevent garbage collection of a tab that has removed its reference to a NarrativeType
		narrative.PropertyChanged += Narrative_PropertyChanged;
		TrackNarrativeType(narrative.NarrativeType);

		InitializeComponent();

		InitializeCommands();
		InitializeUI();

		// the SelectionChanged method will get when the user selects a new NarrativeType from within the ComboBox dropdown
		NarrativeTypePicker.ComboBox.SelectionChanged += ComboBox_SelectionChanged;

		// the TextChanged method will only get called when the user typed in the ComboBox
		NarrativeTypePicker.ComboBox.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(this.TextBox_TextChanged));

		// set baseline info for Reset/Save to Library operations
		narrativeBaseline = narrative.IsReportItem && narrative.SourceLibrary != null ? ComputeBaseline() : null;

		UpdateUIFromModel();
	}



	// MARK: - Properties -

	/// <summary>
	/// Indicates whether the tab supports changing the Summary (if false, then the model instance may not change without losing control of the UI).
	/// </summary>
	public bool SupportsSummaryChange => true;

	private NarrativeBaseline? narrativeBaseline;
	private bool IsTrackingUserChanges = true;



	// MARK: - Methods -

	#region Command Handling

	/// <summary>
	/// Initializes the commands supported by the NarrativeTab.
	/// </summary>
	private void InitializeCommands()
	{
		// set up the key bindings for the tabs
		InputBindings
			.Add(Commands.SaveChanges, Key.S, ModifierKeys.Control)
			.Add(Commands.CancelChanges, Key.Escape)
			;

		// set up the associated command handlers
		CommandBindings
			.Add(Commands.SaveChanges, SaveChanges_Executed)
			.Add(Commands.CancelChanges, CancelChanges_Executed)
			.Add(CommonCommands.ExpandEditor, ExpandEditor_Executed)
			;
	}


	/// <summary>
	/// The handler for saving user changes.
	/// </summary>
	private void SaveChanges_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// The result is ignored because UpdateModelFromUI already prompts on failure.
		e.Handled = true;
		UpdateModelFromUI();
	}


	/// <summary>
	/// The handler for discarding user changes.
	/// </summary>
	private void CancelChanges_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		// Fields that trim to null are refilled from the model before the dirty check, so clearing
		// a box alone does not trigger the discard prompt.
		if (ProposedSummary == null) SummaryTextBox.Text = Narrative.Summary;
		if (ProposedNarrativeTypeText == null) NarrativeTypePicker.ComboBox.Text = Narrative.NarrativeTypeName;
		if (ProposedFullText == null) FullTextTextBox.Text = Narrative.FullText;

		if (IsDirty)
		{
			if (Prompts.DiscardChanges())
			{
				UpdateUIFromModel();
			}
		}
	}


	/// <summary>
	/// The handler for expanding the body text editor.
	/// </summary>
	private void ExpandEditor_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Expansion only works when the tab is hosted in a ContextEditorWindow.
		if (Window.GetWindow(this) is not ContextEditorWindow mainWindow)
		{
			return;
		}

		var priorModalContent = mainWindow.ModalContent;

		mainWindow.ModalContent = new ExpandedTextEditor
		(
			heading: "Narrative Full DisplayText:",
			text: FullTextTextBox.Text,
			finished: text =>
			{
				FullTextTextBox.Text = text;
				// The previous modal content is restored so an outer modal is not lost. The text
				// reaches only the box, not the model, until the next save.
				mainWindow.ModalContent = priorModalContent;
				FullTextTextBox.Focus();
			}
		);
	}

	#endregion

	#region NarrativeType Property Handling

	private void TrackNarrativeType(NarrativeType? narrativeType)
	{
		// The previous type is unsubscribed first so that at most one NarrativeType raises into
		// this tab.
		if (NarrativeTypeTrackingRef?.GetTarget() is { } currentNarrativeType)
		{
			currentNarrativeType.PropertyChanged -= NarrativeType_PropertyChanged;
			NarrativeTypeTrackingRef = null;
		}

		if (narrativeType != null)
		{
			NarrativeTypeTrackingRef = new (narrativeType);
			narrativeType.PropertyChanged += NarrativeType_PropertyChanged;
		}
	}
	private WeakReference<NarrativeType>? NarrativeTypeTrackingRef = null;


	/// <summary>
	/// Let's the UI update in response to changes to this narrative from outside changes (such as NarrativeTypeDialog's Rename, Remove, and Merge).
	/// </summary>
	private void Narrative_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			case nameof(Narrative.Summary):
				SummaryTextBox.Text = Narrative.Summary;
				break;

			case nameof(Narrative.FullText):
				FullTextTextBox.Text = Narrative.FullText;
				break;

			case nameof(Narrative.NarrativeType):
				TrackNarrativeType(Narrative.NarrativeType);
				break;
		}
	}


	/// <summary>
	/// Let's the UI update in response to the tracked NarrativeType's name being changed.
	/// </summary>
	private void NarrativeType_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (sender is not NarrativeType narrativeType)
		{
			return;
		}

		if (e.PropertyName == nameof(NarrativeType.Name))
		{
			NarrativeTypePicker.ComboBox.Text = narrativeType.Name;
		}
	}


	/// <summary>
	/// The change handler for the NarrativeType ComboBox's SelectionChanged event.
	/// </summary>
	private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (NarrativeTypePicker.ComboBox.SelectedItem is NarrativeType narrativeType)
		{
			// A selection is written to the model at once, without waiting for a save. This raises
			// Narrative_PropertyChanged, which re-tracks the new type.
			Narrative.NarrativeType = narrativeType;
		}
	}

	#endregion

	#region ISupportsIsDirtyCheck Protocol

	/// <summary>
	/// Identifies the summary subject.
	/// </summary>
	public Narrative Narrative { get; }


	/// <summary>
	/// Indicates whether a text generator may be specified.
	/// </summary>
	private bool CanAssignTextGenerator => Narrative.IsLibraryItem && PluginsManager.Default.AllPluginInfos.Any();


	/// <summary>
	/// Indicates whether the associated text generator may be executed.
	/// </summary>
	private bool CanExecuteTextGenerator => Narrative.IsReportItem && Narrative.TextGeneratorInfo != null;


	/// <summary>
	/// Indicates whether library updating is supported.
	/// </summary>
	private bool IsLibraryUpdatingSupported => Narrative.IsReportItem && !CanExecuteTextGenerator;


	/// <summary>
	/// Indicates the allegedly new summary in the UI.
	/// </summary>
	private string? ProposedSummary => SummaryTextBox.Text.TrimToNull();


	/// <summary>
	/// Indicates the allegedly new narrative type in the UI.
	/// </summary>
	private string? ProposedNarrativeTypeText => NarrativeTypePicker.ComboBox.Text.TrimToNull();


	/// <summary>
	/// Indicates the allegedly new text in the UI.
	/// </summary>
	private string? ProposedFullText
	{
		get
		{
			var proposedFullText = FullTextTextBox.Text.TrimToNull();
			// Full text that trims to the same value as the summary counts as no full text, so it
			// is stored as null. For example, summary "Late arrival" with full text " Late arrival
			// " gives null.
			return proposedFullText != ProposedSummary ? proposedFullText : null;
		}
	}


	/// <summary>
	/// Indicates whether there are user interface changes not applied to the model.
	/// </summary>
	public bool IsDirty
	{
		get
		{
			// for optimization purposes, compare rough equivalence rather than attempting to apply changes and then checking the model for isDirty

			return
				ProposedSummary != Narrative.Summary ||
				ProposedNarrativeTypeText != Narrative.NarrativeTypeName ||
				(ProposedFullText ?? ProposedSummary) != (Narrative.FullText ?? Narrative.Summary) ||
				(CanAssignTextGenerator && TextGeneratorSelectorCombo.SelectedPluginInfo != (PluginInfo?)Narrative.TextGeneratorInfo);
		}
	}

	/// <summary>
	/// Saves any changes and returns true only if all changes were saved.
	/// </summary>
	bool ISupportsIsDirtyCheck.SaveChanges() => UpdateModelFromUI();

	/// <summary>
	/// Discards any changes.
	/// </summary>
	void ISupportsIsDirtyCheck.DiscardChanges() => UpdateUIFromModel();

	#endregion

	#region User Interface Updates

	/// <summary>
	/// Initializes state of the user interface.
	/// </summary>
	private void InitializeUI()
	{
		// set visibility of controls based on the parameter static state

		TextGeneratorSelectorArea.Visibility = CanAssignTextGenerator ? Visibility.Visible : Visibility.Collapsed;
		ExecuteTextGeneratorButton.Visibility = CanExecuteTextGenerator ? Visibility.Visible : Visibility.Collapsed;

		var libraryButtonVisibility = IsLibraryUpdatingSupported ? Visibility.Visible : Visibility.Collapsed;
		ReloadFromLibraryButton.Visibility = libraryButtonVisibility;
		SaveToLibraryButton.Visibility = libraryButtonVisibility;
	}


	/// <summary>
	/// Update library-associated buttons state based on parameter and UI state.
	/// </summary>
	private void UpdateLibraryButtons()
	{
		// This does nothing while the buttons are hidden or while the UI is being loaded from the
		// model.
		if (!IsLibraryUpdatingSupported || !IsTrackingUserChanges)
		{
			return;
		}

		if (Narrative.SourceLibrary is null || narrativeBaseline is not {} baseline)
		{
			ReloadFromLibraryButton.IsEnabled = false;
			SaveToLibraryButton.IsEnabled = Narrative.SourceLibrary is not null;
			return;
		}

		// This compares the proposed UI values, not the model, so the buttons follow unsaved
		// typing.
		var modelIsDifferent = baseline.DiffersFrom(ProposedSummary, ProposedFullText, ProposedNarrativeTypeText);

		// A baseline taken from the report item itself means there is no library copy yet, so the
		// button can only revert.
		ReloadFromLibraryButtonText.Text = baseline.IsFromLibrary ? "Reload from Library" : "Revert Changes";

		ReloadFromLibraryButton.IsEnabled = modelIsDifferent;
		// Saving stays possible for an entry not yet in the library, even without differences.
		SaveToLibraryButton.IsEnabled = modelIsDifferent || !baseline.IsFromLibrary;
	}


	/// <summary>
	/// Updates the user interface from the current model state.
	/// </summary>
	private void UpdateUIFromModel()
	{
		IsTrackingUserChanges = false;

		SummaryTextBox.Text = Narrative.Summary;
		NarrativeTypePicker.ComboBox.Text = Narrative.NarrativeTypeName;
		FullTextTextBox.Text = Narrative.FullText ?? Narrative.Summary;
		TextGeneratorSelectorCombo.SelectedPluginInfo = CanAssignTextGenerator ? Narrative.TextGeneratorInfo : null;

		// don't know why, but delaying until the dispatcher is idle helps to prevent unwanted/unexpected changes to the data as result of text area changes!
		Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, () =>
		{
			IsTrackingUserChanges = true;

			UpdateLibraryButtons();
		});
	}


	/// <summary>
	/// Updates the model from the current user interface state.
	/// </summary>
	private bool UpdateModelFromUI()
	{
		// early out if not dirty

		if (!IsDirty)
		{
			return true; // no unsaved changes exist, so this is a success
		}

		// Summary is required

		if (ProposedSummary == null)
		{
			if (Prompts.YesNo("Summary Cannot Be Blank",
				"The summary cannot be blank.\n\nWould you like to revert to the previous value?")
			)
			{
				SummaryTextBox.Text = Narrative.Summary;
			}

			return false;
		}

		// Summary must be unique within the parent category

		if (Narrative.Siblings?.Where(sibling => sibling != Narrative)
			.Any(sibling => string.Equals(sibling.Summary, ProposedSummary, StringComparison.OrdinalIgnoreCase)) == true)
		{
			if (Prompts.YesNo("Narrative Summary Already In Use",
				"The summary '" + ProposedSummary + "' is already in use in this category.\n" +
				"Please make sure the summary is unique.\n\n" +
				"Would you like to revert to the previous value?"
				))
			{
				SummaryTextBox.Text = Narrative.Summary;
			}

			return false;
		}

		// update model

		if (!NarrativeTypePicker.ValidateNarrativeType(promptToCreate: true))
		{
			return false;
		}

		Narrative.Summary = ProposedSummary;

		// If the picker resolves no type, the existing NarrativeType is kept.
		if (NarrativeTypePicker.SelectedNarrativeType is {} narrativeType)
		{
			Narrative.NarrativeType = narrativeType;
		}

		Narrative.FullText = ProposedFullText; // new text or null

		// The generator is only written where it can be chosen, so report items keep their
		// existing generator.
		if (CanAssignTextGenerator)
		{
			Narrative.TextGeneratorID = TextGeneratorSelectorCombo.SelectedPluginInfo?.ID;
		}

		// update the UI with formatting, etc.

		UpdateUIFromModel();

		// notify subscribers that this instance is saved (mainly influences the statusbar)

		GlobalEvents.ItemSaved(this, Narrative);

		return true;
	}

	#endregion

	#region Focus Handling

	/// <summary>
	/// Indicates that this becomes the default focusable control, setting the focus when focus should be set first on the window.
	/// </summary>
	void ISupportsFocusFirst.FocusFirst() => SummaryTextBox.FocusFirst();


	/// <summary>
	/// The focus lost handler that saves any changes when focus moves elsewhere within the window.
	/// </summary>
	private void Tab_PreviewLostKeyboardFocus(object? sender, KeyboardFocusChangedEventArgs e)
	{
		// Changes are saved only when focus moves to another element of the same window outside
		// this tab. If the save fails, handling the event keeps focus in the tab.
		if (IsDirty && Window.GetWindow(this) is { } window && e.NewFocus is FrameworkElement frameworkElement && !frameworkElement.IsDescendantOf(this) && frameworkElement.IsDescendantOf(window))
		{
			var result = UpdateModelFromUI();
			e.Handled = !result;
		}
	}

	#endregion

	#region IsDirty Monitoring

	/// <summary>
	/// The click handler that executes the text generator.
	/// </summary>
	private void ExecuteTextGeneratorButton_Click(object sender, RoutedEventArgs e)
	{
		if (Narrative.TextGeneratorInfo is not {} textGeneratorInfo)
		{
			MessageBox.Show("Nothing to execute!");
			return;
		}

		var owner = Window.GetWindow(this);

		// Results go straight into the model, skipping UpdateModelFromUI's summary checks, and
		// mark the narrative as included.
		var finished = textGeneratorInfo.Show(owner, Narrative.TextGeneratorSettingsJSON, (Plugins.TextGenerator.Result.Success successResult) =>
		{
			switch (successResult.TextGenerationMode)
			{
				case TextGenerationMode.ReplaceSelection:
					FullTextTextBox.TrimSelection();
					FullTextTextBox.SelectedText = successResult.GeneratedText;
					break;

				case TextGenerationMode.AppendToText:
					// A newline is prefixed even when the box is empty.
					FullTextTextBox.Text += $"\n{successResult.GeneratedText}";
					break;

				case TextGenerationMode.ReplaceAll:
					FullTextTextBox.Text = successResult.GeneratedText;
					break;

				default:
					break;
			}

			// Unlike ProposedFullText, this is not collapsed to null when it equals the summary.
			Narrative.FullText = FullTextTextBox.Text.TrimToNull();
			Narrative.IsIncluded = true;
			Narrative.TextGeneratorSettingsJSON = successResult.SettingsJSON;
		});

		// reset text generator settings if requested
		if (finished == false && Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
		{
			Narrative.TextGeneratorSettingsJSON = null;
		}
	}
	private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
	{
		// in a report, opening a narrative implies the desire to eventually set its included state (and is very unlikely to be changing it)
		if (IsTrackingUserChanges && Narrative.IsReportItem)
		{
			Narrative.IsIncluded = true;
		}

		// update library buttons based on change that would make and empty FullText null
		UpdateLibraryButtons();
	}
	private void NarrativeTypePicker_TextChanged(object sender, Controls.NarrativeTypePicker.TextChangedEventArgs e)
	{
		UpdateLibraryButtons();
	}

	#endregion



	// MARK: - Library Baseline & Data Reset

	private readonly struct NarrativeBaseline
	{
		public string Summary { get; }
		public string? FullText { get; }
		public string? NarrativeTypeName { get; }
		public bool IsFromLibrary { get; }


		public NarrativeBaseline(Narrative narrative, bool isFromLibrary)
		{
			Summary = narrative.Summary;
			FullText = narrative.FullText;
			NarrativeTypeName = narrative.NarrativeTypeName;
			IsFromLibrary = isFromLibrary;
		}


		public bool DiffersFrom(Narrative narrative) => DiffersFrom(narrative.Summary, narrative.FullText, narrative.NarrativeTypeName);

		public bool DiffersFrom(string summary, string? fullText, string? narrativeTypeName) => Summary != summary || FullText != fullText || NarrativeTypeName != narrativeTypeName;


		public void ApplyTo(Narrative narrative)
		{
			narrative.Summary = Summary;
			narrative.FullText = FullText;

			// The "[Not Set]" placeholder is never created as a type. Without a name or context,
			// the current type is left unchanged.
			if (NarrativeTypeName is { } narrativeTypeName && narrativeTypeName != "[Not Set]")
			{
				if (narrative.Context is {} context)
				{
					narrative.NarrativeType = context.NarrativeTypes.GetOrCreate(narrativeTypeName);
				}
			}
		}
	}


	private NarrativeBaseline ComputeBaseline()
	{
		if (Narrative.FindSourceItem(createIfMissing: false) is Narrative sourceNarrative)
		{
			// use the library version as the baseline
			return new NarrativeBaseline(sourceNarrative, isFromLibrary: true);
		}
		else
		{
			// use the report instance itself as the baseline
			return new NarrativeBaseline(Narrative, isFromLibrary: false);
		}
	}

	private void ReloadFromLibraryButton_Click(object sender, RoutedEventArgs e)
	{
		if (narrativeBaseline is not {} baseline)
		{
			return;
		}

		if (Prompts.YesNo("Reset Narrative", $"Would you like to reset your narrative to match the library version?"))
		{
			// look for the library version matching the baseline summary
			if (Narrative.FindSourceItem(createIfMissing: false, leafMatchKey: new Narrative() { Summary = baseline.Summary }) is Narrative sourceNarrative)
			{
				var libraryBaseline = new NarrativeBaseline(sourceNarrative, isFromLibrary: true);

				libraryBaseline.ApplyTo(Narrative);

				narrativeBaseline = libraryBaseline;
			}
			else
			{
				baseline.ApplyTo(Narrative);

				narrativeBaseline = new NarrativeBaseline(Narrative, isFromLibrary: false);
			}

			UpdateLibraryButtons();
		}
	}


	private void SaveToLibraryButton_Click(object sender, RoutedEventArgs e)
	{
		if (narrativeBaseline is not {} baseline)
		{
			return;
		}

		// early save to apply latest changes

		if (!UpdateModelFromUI())
		{
			return;
		}

		// determine the update target:
		// ---

		var tempTarget = new Narrative() { Summary = ProposedSummary };

		// case 1: the current name is found in the library
		var targetNarrative = Narrative.FindSourceItem(createIfMissing: false, leafMatchKey: tempTarget) as Narrative;

		// case 2: original name pool is in the library (updates to name or key are like updating an existing)
		if (targetNarrative is null && baseline.IsFromLibrary)
		{
			// Matching by the old summary makes a rename update the same library entry instead of
			// adding one.
			targetNarrative = Narrative.FindSourceItem(createIfMissing: true, leafMatchKey: new Narrative() { Summary = baseline.Summary }) as Narrative;
		}

		// case 3: the current name is found in the library minus the exact match requirement
		if (targetNarrative is null)
		{
			targetNarrative = Narrative.FindSourceItem(createIfMissing: true, leafMatchKey: tempTarget) as Narrative;
		}


		// With no target found, nothing is written and no message is shown.
		if (targetNarrative == null)
		{
			return;
		}

		targetNarrative.Summary = ProposedSummary;
		targetNarrative.FullText = ProposedFullText;

		if (targetNarrative.Library is {} targetLibrary)
		{
			if (Narrative.NarrativeTypeName is {} narrativeTypeName and not "[Not Set]")
			{
				// The type is resolved in the target library's own type list, not the report's.
				targetNarrative.NarrativeType = targetLibrary.NarrativeTypes.GetOrCreate(narrativeTypeName);
			}
		}

		// Re-anchoring on the saved library entry leaves both buttons reporting no difference.
		narrativeBaseline = new NarrativeBaseline(targetNarrative, isFromLibrary: true);

		if (targetNarrative.Library is {} targetLibrary_)
		{
			LibraryManager.Shared.Save(targetLibrary_);
		}

		UpdateLibraryButtons();
	}
}
