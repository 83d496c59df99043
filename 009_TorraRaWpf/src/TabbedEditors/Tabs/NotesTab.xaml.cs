using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;
using TorraRa.Model.Interfaces;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;
using IntuoCommands = BriroZo.Wpf.Commands.CommonCommands;

namespace TorraRa.Wpf.TabbedEditors.Tabs;

public partial class NotesTab : CustomTabItemBase, ISupportsIsDirtyCheck {

	#region Life Cycle

	#region Private Methods

	private void InitializeCommands() {

		//	Key Bindings
		InputBindings
			.Add(Commands.SaveChanges, Key.S, ModifierKeys.Control)
			.Add(Commands.CancelChanges, Key.Escape, ModifierKeys.None);

		//	Command Bindings
		CommandBindings
			.Add(Commands.SaveChanges, SaveChanges_Executed)
			.Add(Commands.CancelChanges, CancelChanges_Executed)
			.Add(IntuoCommands.ExpandEditor, ExpandEditor_Executed);
	}

	#endregion
	#region Commands

	private void SaveChanges_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;
		UpdateModelFromUI();
	}

	private void CancelChanges_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		if (!IsDirty) {
			return;
		}

		if (Prompts.YesNo("Discard Changes", "Are you sure you want to discard your changes?")) {
			UpdateUIFromModel();
		}
	}

	private void ExpandEditor_Executed(object sender, ExecutedRoutedEventArgs e) {
		var window = Window.GetWindow(this);

		if (window is not ContextEditorWindow mainWindow) {
			return;
		}

		// Restored when the expanded editor closes, so an overlay already showing comes back
		// instead of being cleared.
		var priorModalContent = mainWindow.ModalContent;

		mainWindow.ModalContent = new ExpandedTextEditor("Inspector Notes:", NotesTextBox.Text.Trim(), 
			text => {
				// Only the text box changes here; the model is updated later by a save or a focus
				// commit.
				NotesTextBox.Text = text.Trim();
				mainWindow.ModalContent = priorModalContent;
			}
		);
	}

	#endregion

	public NotesTab(ISupportsNotes supportsNotes) {
		InitializeComponent();
		InitializeCommands();

		DataContext = supportsNotes;
		SupportsNotes = supportsNotes;

		//	Update the UI in case the model changes:
		SupportsNotes.PropertyChanged += SupportsNotes_PropertyChanged;
		UpdateUIFromModel();
	}

	#endregion

	#region Event Handlers

	private void SupportsNotes_PropertyChanged(object sender, PropertyChangedEventArgs e) {
		// A model change replaces the box text, dropping any unsaved edits.
		if (e.PropertyName == nameof(ISupportsNotes.Notes)) {
			UpdateUIFromModel();
		}
	}

	#endregion

	#region Properties

	private ISupportsNotes SupportsNotes { get; }

	private string? ProposedNotes => NotesTextBox.Text.TrimToNull();

	#endregion

	#region ISupportsIsDirtyCheck

	/// <summary>
	/// Compares the TrimToNull form of the text box with the model, so the result follows that
	/// normalization, not the raw text.
	/// </summary>
	public bool	IsDirty	=> ProposedNotes != SupportsNotes.Notes;

	bool ISupportsIsDirtyCheck.SaveChanges() => UpdateModelFromUI();

	void ISupportsIsDirtyCheck.DiscardChanges() { UpdateUIFromModel(); }

	#endregion

	#region Sync UI

	private void UpdateUIFromModel() {
		NotesTextBox.Text = SupportsNotes.Notes;
	}

	#endregion
	#region Private Methods

	private bool UpdateModelFromUI() {
		if (!IsDirty) {
			return true;
		}

		SupportsNotes.Notes = ProposedNotes;

		// Reload from the model so the box shows the stored form, whether or not the model raises
		// a Notes change.
		UpdateUIFromModel();

		return true;
	}

	#endregion

	private void TabItem_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
		if (!IsDirty) {
			return;
		}

		//	If the focus is changed to something outside this tab but inside
		//	the window, update the model with the UI's changes. This logic is
		//	necessary because the mouse cursor might not actually move anywhere
		//	(e.g. if the state of a CheckBox changes because the mouse
		//	clicked on it, or the content of a TextBox changes as you type,
		//	etc.)
		if (Window.GetWindow(this) is not { } mainWindow) {
			return;
		}

		if (e.NewFocus is not FrameworkElement newFocus) {
			return;
		}

		// Only focus moving to another element of the same window commits; moves within this tab
		// or out of the window do not.
		if (!newFocus.IsDescendantOf(this) && newFocus.IsDescendantOf(mainWindow)) {
			// Marking the preview event handled cancels the focus change, so a failed save keeps
			// focus in this tab.
			e.Handled = !UpdateModelFromUI();
		}
	}
}
