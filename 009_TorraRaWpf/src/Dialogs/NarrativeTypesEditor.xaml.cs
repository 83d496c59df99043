/*
 * Edits the narrative types held by a Context: a list box shows them, and text boxes and a color
 * picker show the selected one. UpdateUIFromModel copies the selection into the fields and
 * switches between the details panel and a no-selection message. UpdateModelFromUI checks the
 * fields and writes them back. IsDirty compares the fields with the model, and the two focus-loss
 * handlers use it to save, or to prompt, before focus leaves the editor. The Finished callback
 * reports the chosen type, or null when the dialog is closed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Media;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using Newtonsoft.Json;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using Xceed.Wpf.Toolkit;

namespace TorraRa.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for NarrativeTypesEditor.xaml
    /// </summary>
    public partial class NarrativeTypesEditor : DialogBase, ISupportsIsDirtyCheck
    {
        /// <summary>
        /// Receives the selected type when an item is chosen, or null when the editor is closed.
        /// </summary>
        public delegate void FinishedDelegate(NarrativeType? narrativeType);

        public NarrativeTypesEditor(Context context, FinishedDelegate finished)
        {
            InitializeComponent();

            var narrativeTypeDescription = typeof(NarrativeType).GetDescription();
            HeadingTextBlock.Text = $"Edit {narrativeTypeDescription} Presets for {context.Name}";

            Context                         = context;
            NarrativeTypesListBox.ItemsSource = Context.NarrativeTypes;

            Finished = finished;

            // With nothing selected yet, this hides the details panel and shows the no-selection
            // message.
            UpdateUIFromModel();
        }

        public Context           Context  { get; }
        public FinishedDelegate Finished { get; }

        private NarrativeType? SelectedNarrativeType => NarrativeTypesListBox?.SelectedItem as NarrativeType;
        private string?         ProposedName           => NameTextBox.Text.TrimToNull();
        private string?         ProposedDescription    => DescriptionTextBox.Text.TrimToNull();

        private ColorInfo? ProposedColorInfo
        {
            get
            {
                var c = ColorPicker.SelectedColor;
                // An empty picker gives null, which UpdateModelFromUI stores as black.
                return c != null ? c.Value.ConvertTo<ColorInfo>() : null;
            }
        }

        public bool IsDirty
        {
            get
            {
                var narrativeType = SelectedNarrativeType;
                // Fields are compared after trimming, so a name of "Intro" with text "Intro  " is
                // not dirty, and with no selection nothing is dirty.
                return narrativeType != null &&
                       (ProposedName        != narrativeType.Name ||
                        !narrativeType.ColorInfo.Equals(ProposedColorInfo) ||
                        ProposedDescription != narrativeType.Description);
            }
        }

        /// <summary>
        /// Returns false when a check fails, so the caller knows the changes were not kept.
        /// </summary>
        bool ISupportsIsDirtyCheck.SaveChanges()
        {
            return UpdateModelFromUI();
        }

        void ISupportsIsDirtyCheck.DiscardChanges()
        {
            UpdateUIFromModel();
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // Choosing an item and closing both end in the Finished callback.
            CommandBindings
               .Add(CommonCommands.ItemChosen, ItemChosen_Executed)
               .Add(ApplicationCommands.Close, Close_Executed);
        }

        private void UpdateUIFromModel()
        {
            var narrativeType = SelectedNarrativeType;
            NameTextBox.Text           = narrativeType?.Name;
            ColorPicker.SelectedColor  = narrativeType?.ColorInfo?.ConvertTo<Color>();
            DescriptionTextBox.Text    = narrativeType?.Description;

            if (narrativeType != null)
            {
                DetailsLabeledItemPanel.Visibility = Visibility.Visible;
                NoSelectionMessage.Visibility      = Visibility.Collapsed;
            }
            else
            {
                DetailsLabeledItemPanel.Visibility = Visibility.Collapsed;
                NoSelectionMessage.Visibility      = Visibility.Visible;
            }
        }

        private bool UpdateModelFromUI()
        {
            var narrativeType = SelectedNarrativeType;

            if (narrativeType == null)
            {
                // With no selection there is nothing to save, so callers may go on.
                return true;
            }

            // A blank name is never stored. Even after the text is reverted this returns false, so
            // the current focus change is still blocked.
            if (ProposedName == null)
            {
                if (Prompts.YesNo(
                    "Name Cannot Be Blank",
                    "The name cannot be blank.\n\nWould you like to revert to the previous value?"))
                {
                    NameTextBox.Text = narrativeType.Name;
                }

                return false;
            }

            // The search skips the item being edited, so changing only the case of its own name
            // ("Scene" to "SCENE") is allowed, while taking "scene" from another type is not.
            var existingNarrativeType = Context
                                       .NarrativeTypes
                                       .Where(narrativeType2 => narrativeType2 != narrativeType)
                                       .FirstOrDefault(narrativeType2 => String.Equals(
                                                               narrativeType2.Name,
                                                               ProposedName,
                                                               StringComparison.OrdinalIgnoreCase));

            if (existingNarrativeType != null)
            {
                if (Prompts.YesNo(
                    "Existing Narrative Type",
                    $"There is already a narrative type with the name '{existingNarrativeType.Name}'.\n" +
                    $"Please choose another name.\n\nWould you like to revert to the previous value?"))
                {
                    NameTextBox.Text = narrativeType.Name;
                }

                return false;
            }

            narrativeType.Name        = ProposedName;
            narrativeType.ColorInfo   = ProposedColorInfo ?? ColorInfo.Black;
            narrativeType.Description = ProposedDescription;

            // Reloading the fields makes them show exactly what was stored, including black for an
            // empty color.
            UpdateUIFromModel();
            return true;
        }

        private void EditDetailGrid_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!IsDirty)
            {
                return;
            }

            var newFocus = (FrameworkElement)e.NewFocus;

            // Only focus moving to an element outside this editor but inside its window leads to
            // the prompt; focus staying inside, or going to another window, does not.
            if (newFocus == null || !(!newFocus.IsDescendantOf(this) && newFocus.IsDescendantOf(Window.GetWindow(this))))
            {
                return;
            }

            switch (Prompts.SaveChanges())
            {
                // If saving fails, marking the event handled keeps focus in the editor.
                case Prompts.YesNoCancelResult.Yes:
                    e.Handled = !UpdateModelFromUI();
                    break;
                // Declining reloads the fields from the model, dropping the edits.
                case Prompts.YesNoCancelResult.No:
                    UpdateUIFromModel();
                    break;
                // Cancel keeps focus where it was.
                case Prompts.YesNoCancelResult.Cancel:
                    e.Handled = true;
                    break;
            }

            base.OnPreviewLostKeyboardFocus(e);
        }

        private void NarrativeTypesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateUIFromModel();
            // Reloads the fields for the new selection without saving the old one, then focuses
            // the name box for editing.
            NameTextBox.Focus();
        }

        private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Finished(NarrativeTypesListBox.SelectedItem as NarrativeType);
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Finished(null);
        }

        private void TabItem_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!IsDirty || Window.GetWindow(this) is not { } window || SelectedNarrativeType == null)
            {
                return;
            }

            var newFocus = (FrameworkElement)e.NewFocus;

            // Leaving the editor tab for another element in the same window saves without asking,
            // and a failed save keeps focus on the tab.
            if (newFocus == null || !(!newFocus.IsDescendantOf(EditorTab) && newFocus.IsDescendantOf(window)))
            {
                return;
            }

            var result = UpdateModelFromUI();
            e.Handled = !result;
        }
    }
}
