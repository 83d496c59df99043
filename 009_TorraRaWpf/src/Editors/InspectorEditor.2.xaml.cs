/*
 * Hosts a dialog for editing an Inspector that is supplied as the DataContext. The affiliate-logos
 * list box has add, delete, move-left and move-right commands, and each change to the logo
 * collection is followed by refocusing the selection and RoutedEvents.MarkDirty. Show builds the
 * DialogWindow around a new editor, and OkAction checks the inspector's errors before it accepts.
 * The constructor must run InitializeComponent before InitializeCommands, because
 * AffiliateLogosListBox is created by the XAML.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Core.Media;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Media;
using BriroZo.Wpf.Windows;
using TorraRa.Model;

namespace TorraRa.Wpf.Editors
{
    /// <summary>
    /// Interaction logic for InspectorEditor.xaml
    /// </summary>
    public partial class InspectorEditor : UserControl
    {
        private void InitializeCommands()
        {
            // The bindings are attached to the list box itself, so these handlers answer commands
            // routed from the list box or its descendants.
            AffiliateLogosListBox.CommandBindings.AddMany(new CommandBinding[]
            {
                new CommandBinding(ApplicationCommands.Open, AffiliateLogos_Add_Executed, AffiliateLogos_Add_CanExecute),
                new CommandBinding(ApplicationCommands.Delete, AffiliateLogos_Delete_Executed, AffiliateLogos_Delete_CanExecute),
                new CommandBinding(CommonCommands.MoveLeft, AffiliateLogos_MoveLeft_Executed, AffiliateLogos_MoveLeft_CanExecute),
                new CommandBinding(CommonCommands.MoveRight, AffiliateLogos_MoveRight_Executed, AffiliateLogos_MoveRight_CanExecute),
            });
        }

        private void AffiliateLogos_Add_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Adding needs only an inspector, not a selection.
            e.CanExecute = Inspector is not null;
        }

        private void AffiliateLogos_Add_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            var imageInfos = ImageInfoUtil.OpenMultipleImageFiles("Select Affiliate Logos", null);
            // A null result leaves the collection and the dirty state unchanged.
            if (imageInfos is null)
                return;

            Inspector?.AffiliateLogos.AddMany(imageInfos);
            AffiliateLogosListBox.FocusSelectionIfAny();
            RoutedEvents.MarkDirty(this);
        }

        private void AffiliateLogos_Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = AffiliateLogosListBox.SelectedItems.Any();
        }

        private void AffiliateLogos_Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // The selection is copied into a list because removing the items changes SelectedItems
            // while it would still be enumerated.
            var selectedLogos = AffiliateLogosListBox.SelectedItems.OfType<ImageInfo>().ToList();
            // For example, one selected logo gives "Affiliate Logo" and three give "3 Affiliate
            // Logos".
            string description = selectedLogos.Count == 1 ? "Affiliate Logo" : $"{selectedLogos.Count} Affiliate Logos";
            // Nothing is removed unless the prompt returns true.
            if (!Prompts.Delete(description, null))
                return;

            Inspector?.AffiliateLogos.RemoveMany(selectedLogos);
            AffiliateLogosListBox.FocusSelectionIfAny();
            RoutedEvents.MarkDirty(this);
        }

        private void AffiliateLogos_MoveLeft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Exactly one item must be selected, and it must not be the first one, at index 0.
            e.CanExecute = AffiliateLogosListBox.SelectedItems.Count == 1 && AffiliateLogosListBox.SelectedIndex > 0;
        }

        private void AffiliateLogos_MoveLeft_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            int index = AffiliateLogosListBox.SelectedIndex;
            var affiliateLogos = Inspector?.AffiliateLogos;
            // This repeats the CanExecute guards so that a stale invocation cannot move index 0 or
            // the -1 index of an empty selection.
            if (affiliateLogos is null || AffiliateLogosListBox.SelectedItems.Count != 1 || index <= 0)
                return;

            // For example, the item at index 2 moves to index 1 and the item that was there moves
            // to index 2.
            affiliateLogos.Move(index, index - 1);
            AffiliateLogosListBox.FocusSelectionIfAny();
            RoutedEvents.MarkDirty(this);
        }

        private void AffiliateLogos_MoveRight_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // With 4 logos, index 2 passes (2 < 3) and index 3 fails; with no inspector the limit
            // is -1, so the command is disabled.
            e.CanExecute = AffiliateLogosListBox.SelectedItems.Count == 1 && AffiliateLogosListBox.SelectedIndex < (Inspector?.AffiliateLogos.Count ?? 0) - 1;
        }

        private void AffiliateLogos_MoveRight_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            int index = AffiliateLogosListBox.SelectedIndex;
            var affiliateLogos = Inspector?.AffiliateLogos;
            if (affiliateLogos is null || AffiliateLogosListBox.SelectedItems.Count != 1 || index >= affiliateLogos.Count - 1)
                return;

            affiliateLogos.Move(index, index + 1);
            AffiliateLogosListBox.FocusSelectionIfAny();
            RoutedEvents.MarkDirty(this);
        }

        public InspectorEditor()
        {
            InitializeComponent();
            InitializeCommands();
        }

        /// <summary>
        /// The result is true only when the dialog returns true, and GetValueOrDefault turns a null
        /// result into false.
        /// </summary>
        public static bool Show(Window owner, Inspector inspector, bool isNewInspector)
        {
            var editor = new InspectorEditor { DataContext = inspector };
            var dialogWindow = new DialogWindow(editor)
            {
                Title = isNewInspector ? "Add Inspector" : "Edit Inspector",
                Width = Globals.Inches(10),
                Height = Globals.Inches(8),
                MinWidth = Globals.Inches(8),
                MinHeight = Globals.Inches(6),
                OkAction = dialog => OkAction(dialog, inspector),
                OkButtonContent = isNewInspector ? "Add" : "Save",
            };
            // The editor type serves as the key, so every inspector dialog uses the same
            // window-state entry.
            WindowStateManager.SetWindowStateKey(dialogWindow, typeof(InspectorEditor));
            return dialogWindow.ShowDialog(owner).GetValueOrDefault();
        }

        private static void OkAction(DialogWindow dialogWindow, Inspector inspector)
        {
            // NullIfEmpty turns an empty error list into null, so one null check covers both "no
            // errors" cases.
            var errors = inspector.GetErrors(null).NullIfEmpty();
            if (errors is not null)
            {
                // The error messages are joined with one message per line.
                string errorText = errors.Select(error => error.ErrorMessage).Join(Environment.NewLine, false, "{x:Null}");
                string message = "Please correct the following errors:\r\n\r\n" + errorText + "\t\t\t\t";
                Prompts.Error("Errors Found", message);
            }
            else
            {
                // DialogResult is set only when validation finds no errors; otherwise it stays
                // unset and the user can correct the fields.
                dialogWindow.DialogResult = true;
            }
        }

        /// <summary>
        /// This is null when the DataContext is not an Inspector, which is why the handlers use
        /// null-conditional access.
        /// </summary>
        private Inspector? Inspector => DataContext as Inspector;
    }
}
