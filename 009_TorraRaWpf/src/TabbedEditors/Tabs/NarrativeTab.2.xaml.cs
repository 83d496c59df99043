/*
 * Provides an editor tab for one narrative, where the summary, narrative type and full text are
 * edited in controls and reach the model only when saved. UpdateModelFromUI validates and writes
 * the model; it runs on Ctrl+S, when focus leaves the tab for elsewhere in the same window, or
 * through the dirty-check interface. UpdateUIFromModel copies the model back and pauses
 * user-change tracking until the dispatcher is idle. PropertyChanged events from the narrative and
 * its type push outside changes into the controls. For report items tied to a library, a
 * NarrativeBaseline snapshot enables the reload and save-to-library buttons, and an assigned
 * text-generator plugin can write into the full text.
 */
using TorraRa.Plugins;
using TorraRa.Plugins.TextGenerator;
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

namespace TorraRa.Wpf.TabbedEditors.Tabs {
    public partial class NarrativeTab: CustomTabItemBase, ISupportsIsDirtyCheck, ISupportsFocusFirst {
        //MARK: - Properties

        public Narrative Narrative { get; }

        /// <summary>
        /// Generators can be assigned only on library items, and only when at least one plugin is
        /// registered.
        /// </summary>
        bool CanAssignTextGenerator => Narrative.IsLibraryItem && PluginsManager.Default.AllPluginInfos.Any();
        bool CanExecuteTextGenerator => Narrative.IsReportItem && Narrative.TextGeneratorInfo != null;
        /// <summary>
        /// A report item with a generator gets the execute button instead of the library buttons,
        /// so the two never show together.
        /// </summary>
        bool IsLibraryUpdatingSupported => Narrative.IsReportItem && !CanExecuteTextGenerator;

        string? ProposedSummary => SummaryTextBox.Text.TrimToNull();
        string? ProposedNarrativeTypeText => NarrativeTypePicker.ComboBox.Text.TrimToNull();
        string? ProposedFullText { get {
            string? fullText = FullTextTextBox.Text.TrimToNull();
            // Full text identical to the summary is reported as null; with summary "Dry" and full
            // text "Dry", saving stores no separate full text.
            return fullText == ProposedSummary ? null : fullText;
        } }

        /// <summary>
        /// Both full-text sides fall back to the summary, matching how UpdateUIFromModel fills the
        /// full text box, so a narrative without stored full text is not dirty just because its box
        /// shows the summary.
        /// </summary>
        public bool IsDirty => ProposedSummary != Narrative.Summary ||
                               ProposedNarrativeTypeText != Narrative.NarrativeTypeName ||
                               (ProposedFullText ?? ProposedSummary) != (Narrative.FullText ?? Narrative.Summary) ||
                               (CanAssignTextGenerator && TextGeneratorSelectorCombo.SelectedPluginInfo != Narrative.TextGeneratorInfo);

        /// <summary>
        /// Returns false when validation blocks the save, letting the caller keep the tab open.
        /// </summary>
        bool ISupportsIsDirtyCheck.SaveChanges() => UpdateModelFromUI();

        void ISupportsIsDirtyCheck.DiscardChanges() => UpdateUIFromModel();

        //MARK: - Initialization

        public NarrativeTab(Narrative narrative) {
            Narrative = narrative;
            DataContext = narrative;
            Narrative.PropertyChanged += Narrative_PropertyChanged;
            // Subscribes to the current type before the controls exist; its handler only touches
            // the picker when a later rename is raised.
            TrackNarrativeType(Narrative.NarrativeType);
            // InitializeCommands and InitializeUI use controls declared in XAML, so they must run
            // after InitializeComponent.
            InitializeComponent();
            InitializeCommands();
            InitializeUI();
            NarrativeTypePicker.ComboBox.SelectionChanged += ComboBox_SelectionChanged;
            // AddHandler routes TextChanged events bubbling from the combo box's inner text box to
            // the shared handler, so a typed type name also marks a report item included and
            // refreshes the library buttons.
            NarrativeTypePicker.ComboBox.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(TextBox_TextChanged));
            // A baseline exists only for report items with a source library; after this it changes
            // only through the reload and save-to-library actions.
            narrativeBaseline = Narrative is { IsReportItem: true, SourceLibrary: not null } ? ComputeBaseline() : null;
            // Runs last so the suspended tracking keeps these programmatic assignments from
            // counting as user edits.
            UpdateUIFromModel();
        }

        private NarrativeBaseline? narrativeBaseline { get; set; }

        private NarrativeBaseline ComputeBaseline() {
            Narrative? sourceItem = Narrative.FindSourceItem(false) as Narrative;
            // When the source item can't be found, the narrative's own current values become a
            // non-library baseline, which turns the reload button into a revert.
            return sourceItem != null ? new NarrativeBaseline(sourceItem, true) : new NarrativeBaseline(Narrative, false);
        }

        private void TrackNarrativeType(NarrativeType? narrativeType) {
            NarrativeType? oldValue = NarrativeTypeTrackingRef?.GetTarget();

            // The old type is unsubscribed first so that switching types leaves only one handler
            // attached.
            if (oldValue is not null) {
                oldValue.PropertyChanged -= NarrativeType_PropertyChanged;
                NarrativeTypeTrackingRef = null;
            }
            if (narrativeType is not null) {
                NarrativeTypeTrackingRef = new(narrativeType);
                narrativeType.PropertyChanged += NarrativeType_PropertyChanged;
            }
        }

        void InitializeCommands() {
            InputBindings
                .Add(Commands.SaveChanges, Key.S, ModifierKeys.Control)
                .Add(Commands.CancelChanges, Key.Escape);
            CommandBindings
                .Add(Commands.SaveChanges, SaveChanges_Executed)
                .Add(Commands.CancelChanges, CancelChanges_Executed)
                .Add(CommonCommands.ExpandEditor, ExpandEditor_Executed);
        }

        void InitializeUI() {
            // These visibilities are computed only here, from the item's state at construction.
            TextGeneratorSelectorArea.Visibility = CanAssignTextGenerator ? Visibility.Visible : Visibility.Collapsed;
            ExecuteTextGeneratorButton.Visibility = CanExecuteTextGenerator ? Visibility.Visible : Visibility.Collapsed;
            Visibility libraryButtonsVisibility = IsLibraryUpdatingSupported ? Visibility.Visible : Visibility.Collapsed;
            ReloadFromLibraryButton.Visibility = libraryButtonsVisibility;
            SaveToLibraryButton.Visibility = libraryButtonsVisibility;
        }

        void UpdateLibraryButtons() {
            // Skipped while UpdateUIFromModel is assigning text, since the boxes would be half
            // updated; its deferred callback refreshes the buttons afterwards.
            if (!IsLibraryUpdatingSupported || !IsTrackingUserChanges) return;
            if (Narrative.SourceLibrary is null || narrativeBaseline is null) {
                ReloadFromLibraryButton.IsEnabled = false;
                // With no baseline but a known source library, saving to the library is still
                // allowed.
                SaveToLibraryButton.IsEnabled = Narrative.SourceLibrary is not null;
                return;
            }
            NarrativeBaseline t = narrativeBaseline.Value;
            bool differsFromBaseline = t.DiffersFrom(ProposedSummary, ProposedFullText, ProposedNarrativeTypeText);
            ReloadFromLibraryButtonText.Text = t.IsFromLibrary ? "Reload from Library" : "Revert Changes";
            ReloadFromLibraryButton.IsEnabled = differsFromBaseline;
            // A non-library baseline means no library copy was found, so saving stays enabled even
            // without edits.
            SaveToLibraryButton.IsEnabled = differsFromBaseline || !t.IsFromLibrary;
        }

        //MARK: - Synchronization

        private bool IsTrackingUserChanges = true;
        private WeakReference<NarrativeType>? NarrativeTypeTrackingRef;

        void UpdateUIFromModel() {
            IsTrackingUserChanges = false;
            SummaryTextBox.Text = Narrative.Summary;
            NarrativeTypePicker.ComboBox.Text = Narrative.NarrativeTypeName;
            // Shows the summary when there is no full text; ProposedFullText turns that back into
            // null on save.
            FullTextTextBox.Text = Narrative.FullText ?? Narrative.Summary;
            TextGeneratorSelectorCombo.SelectedPluginInfo = CanAssignTextGenerator ? Narrative.TextGeneratorInfo : null;
            // Tracking resumes at ContextIdle priority, after the TextChanged events raised by the
            // assignments above have run, so those assignments do not set IsIncluded.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, () => {
                IsTrackingUserChanges = true;
                UpdateLibraryButtons();
            });
        }

        bool UpdateModelFromUI() {
            // A save with nothing changed counts as success.
            if (!IsDirty) return true;

            // The user may restore the old summary, but the save still fails, so nothing is
            // written this time.
            if (ProposedSummary is null) {
                bool revert = Prompts.YesNo("Summary Cannot Be Blank", "The summary cannot be blank.\n\nWould you like to revert to the previous value?");
                if (revert) SummaryTextBox.Text = Narrative.Summary;
                return false;
            }

            // Sibling summaries are compared case-insensitively, so "Wind" and "wind" collide; a
            // null Siblings list counts as no conflict.
            if (Narrative.Siblings?.Where(sibling => sibling != Narrative).Any(sibling => string.Equals(sibling.Summary, ProposedSummary, System.StringComparison.OrdinalIgnoreCase)) == true) {
                bool revert = Prompts.YesNo("Narrative Summary Already In Use", "The summary '" + ProposedSummary + "' is already in use in this category.\nPlease make sure the summary is unique.\n\nWould you like to revert to the previous value?");
                if (revert) SummaryTextBox.Text = Narrative.Summary;
                return false;
            }

            // The picker may correct the entry itself; every failure returns before any model
            // property is written, so the model is never partly updated.
            if (!NarrativeTypePicker.ValidateNarrativeType(fixIfNeeded: true)) return false;

            Narrative.Summary = ProposedSummary;
            // The model's type changes only when the picker resolves to a NarrativeType; otherwise
            // the existing type is kept.
            if (NarrativeTypePicker.SelectedNarrativeType is NarrativeType selectedNarrativeType) {
                Narrative.NarrativeType = selectedNarrativeType;
            }
            Narrative.FullText = ProposedFullText;
            if(CanAssignTextGenerator) {
                Narrative.TextGeneratorID = TextGeneratorSelectorCombo.SelectedPluginInfo?.ID;
            }
            // Reloads the boxes from the saved values before announcing the save.
            UpdateUIFromModel();
            GlobalEvents.ItemSaved(this, Narrative);
            return true;
        }

        void Tab_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (!IsDirty || Window.GetWindow(this) is not Window window) return;
            if (e.NewFocus is not FrameworkElement newFocus) return;
            // Moves within the tab, or to a different window, do not trigger a save.
            if (newFocus.IsDescendantOf(this) || !newFocus.IsDescendantOf(window)) return;
            bool success = UpdateModelFromUI();
            // Handling the event on failure keeps focus in the tab so the user can correct the
            // entry.
            e.Handled = !success;
        }

        void ISupportsFocusFirst.FocusFirst() => SummaryTextBox.FocusFirst(selectExistingText: false);

        void ExecuteTextGeneratorButton_Click(object sender, RoutedEventArgs e) {
            Info? info = Narrative.TextGeneratorInfo;
            if(info == null) {
                MessageBox.Show("Nothing to execute!");
                return;
            }

            Window? editorWindow = Window.GetWindow(this);
            // The success callback changes the box according to the mode, then writes the text,
            // the inclusion flag and the new settings straight to the model without the
            // dirty-check save.
            bool? result = info.Show(editorWindow, Narrative.TextGeneratorSettingsJSON, successResult => {
                switch(successResult.TextGenerationMode) {
                    // Replace overwrites the trimmed selection; with an empty selection the text
                    // is inserted at the caret.
                    case TextGenerationMode.Replace: FullTextTextBox.TrimSelection(); FullTextTextBox.SelectedText = successResult.GeneratedText; break;
                    case TextGenerationMode.Append: FullTextTextBox.Text += "\n" + successResult.GeneratedText; break;
                    case TextGenerationMode.Set: FullTextTextBox.Text = successResult.GeneratedText; break;
                }
                Narrative.FullText = FullTextTextBox.Text.TrimToNull();
                Narrative.IsIncluded = true;
                Narrative.TextGeneratorSettingsJSON = successResult.SettingsJSON;
            });
            // Holding Shift while the dialog returns false clears the stored generator settings.
            if(result == false && Keyboard.Modifiers.HasFlag(ModifierKeys.Shift)) {
                Narrative.TextGeneratorSettingsJSON = null;
            }
        }

        void TextBox_TextChanged(object sender, TextChangedEventArgs e) {
            // Only user edits on a report item mark it included.
            if (IsTrackingUserChanges && Narrative.IsReportItem) Narrative.IsIncluded = true;
            UpdateLibraryButtons();
        }

        void NarrativeTypePicker_TextChanged(object sender, NarrativeTypePicker.TextChangedEventArgs e) =>
            UpdateLibraryButtons();

        //MARK: - Commands

        void SaveChanges_Executed(object sender, ExecutedRoutedEventArgs e) {
            e.Handled = true;
            UpdateModelFromUI();
        }

        void CancelChanges_Executed(object sender, ExecutedRoutedEventArgs e) {
            e.Handled = true;
            // Blank fields are restored first, so clearing a field and pressing Escape restores it
            // without a prompt when nothing else changed.
            if (ProposedSummary == null) SummaryTextBox.Text = Narrative.Summary;
            if (ProposedNarrativeTypeText == null) NarrativeTypePicker.ComboBox.Text = Narrative.NarrativeTypeName;
            if (ProposedFullText == null) FullTextTextBox.Text = Narrative.FullText;
            if(!IsDirty) return;
            if (Prompts.DiscardChanges()) UpdateUIFromModel();
        }

        void ExpandEditor_Executed(object sender, ExecutedRoutedEventArgs e) {
            Window? window = Window.GetWindow(this);
            if (window is not ContextEditorWindow mainWindow) return;
            // The current modal content is saved and put back when the expanded editor finishes.
            object? priorModalContent = mainWindow.ModalContent;
            // The edited text goes back into the box only, so the tab becomes dirty rather than
            // saved.
            mainWindow.ModalContent = new ExpandedTextEditor("Narrative Full DisplayText:", FullTextTextBox.Text, text => {
                FullTextTextBox.Text = text;
                mainWindow.ModalContent = priorModalContent;
                FullTextTextBox.Focus();
            });
        }

        //MARK: - Model Event Handling

        void Narrative_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                // Outside changes overwrite the box, replacing any unsaved text in that field.
                case nameof(Narrative.Summary): SummaryTextBox.Text = Narrative.Summary; break;
                case nameof(Narrative.FullText): FullTextTextBox.Text = Narrative.FullText; break;
                // Moves the name subscription to the new type.
                case nameof(Narrative.NarrativeType): TrackNarrativeType(Narrative.NarrativeType); break;
            }
        }

        void NarrativeType_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (sender is not NarrativeType narrativeType) return;
            switch(e.PropertyName) {
                case nameof(narrativeType.Name):
                    // A rename of the type made elsewhere updates the picker's text.
                    NarrativeTypePicker.ComboBox.Text = narrativeType.Name;
                    break;
            }
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Picking from the dropdown sets the model's type at once, before any save.
            if (NarrativeTypePicker.ComboBox.SelectedItem is NarrativeType narrativeType) Narrative.NarrativeType = narrativeType;
        }

        private void ReloadFromLibraryButton_Click(object sender, RoutedEventArgs e) {
            if (narrativeBaseline is not { } baseline) return;
            if (!Prompts.YesNo("Reset Narrative", "Would you like to reset your narrative to match the library version?")) return;

            // The lookup uses the baseline summary, so the library item is still found after the
            // summary was renamed here.
            Narrative? freshSource = Narrative.FindSourceItem(false, new Narrative { Summary = baseline.Summary }) as Narrative;
            if (freshSource != null) {
                NarrativeBaseline updatedBaseline = new(freshSource, true);
                // When the library item is found, its current values are applied and become the
                // new baseline; otherwise the old snapshot is restored and the narrative itself
                // becomes a non-library baseline.
                updatedBaseline.ApplyTo(Narrative);
                narrativeBaseline = updatedBaseline;
            } else {
                baseline.ApplyTo(Narrative);
                narrativeBaseline = new NarrativeBaseline(Narrative, false);
            }
            UpdateLibraryButtons();
        }

        private void SaveToLibraryButton_Click(object sender, RoutedEventArgs e) {
            if (narrativeBaseline is not { } baseline) return;

            // The model is saved first, and the library is left alone if validation fails.
            if (!UpdateModelFromUI()) return;
            Narrative proposedNarrative = new(){ Summary = ProposedSummary! };
            // Target lookup order: an item matching the new summary, then, for a library baseline,
            // one matching the old summary with the flag set to true, then the new summary with
            // the flag set to true; the first non-null wins.
            Narrative? target = Narrative.FindSourceItem(false, proposedNarrative) as Narrative;
            if (target == null && baseline.IsFromLibrary)
                target = Narrative.FindSourceItem(true, new Narrative { Summary = baseline.Summary }) as Narrative;
            target ??= Narrative.FindSourceItem(true, proposedNarrative) as Narrative;
            if (target is null) return;

            target.Summary = ProposedSummary!;
            target.FullText = ProposedFullText;
            Library? targetLibrary = target.Library;
            // The "[Not Set]" placeholder is never written; the type is resolved among the target
            // library's own types.
            if (targetLibrary is not null && Narrative.NarrativeTypeName is string narrativeType && narrativeType != "[Not Set]")
                target.NarrativeType = targetLibrary.NarrativeTypes.GetOrCreate(narrativeType);
            // The baseline now equals what was written, so reload stays disabled until the next
            // edit.
            narrativeBaseline = new NarrativeBaseline(target, true);
            if (targetLibrary is not null) LibraryManager.Shared.Save(targetLibrary);
            UpdateLibraryButtons();
        }

        /// <summary>
        /// Snapshot of one narrative's values, used both to compare with the current edits and to
        /// restore them.
        /// </summary>
        readonly struct NarrativeBaseline {
            public string? Summary { get; }
            public string? FullText { get; }
            public string? NarrativeTypeName { get; }
            public bool IsFromLibrary { get; }

            public NarrativeBaseline(Narrative narrative, bool isFromLibrary) {
                Summary = narrative.Summary;
                FullText = narrative.FullText;
                NarrativeTypeName = narrative.NarrativeTypeName;
                IsFromLibrary = isFromLibrary;
            }
            public bool DiffersFrom(Narrative narrative) => DiffersFrom(narrative.Summary, narrative.FullText, narrative.NarrativeTypeName);
            /// <summary>
            /// String equality is ordinal and case-sensitive, and null differs from an empty
            /// string.
            /// </summary>
            public bool DiffersFrom(string? summary, string? fullText, string? narrativeType) =>
                (Summary != summary || FullText != fullText || NarrativeTypeName != narrativeType);

            public void ApplyTo(Narrative narrative) {
                narrative.Summary = Summary;
                narrative.FullText = FullText;
                // A type is applied only when it is named, is not the placeholder, and the
                // narrative has a Context whose types can resolve it.
                if (NarrativeTypeName is string typeName and not "[Not Set]" &&
                    narrative.Context is Context context)
                    narrative.NarrativeType = context.NarrativeTypes.GetOrCreate(typeName);
            }
        }
    }
}
