/*
 * Hosts an Inspector in a modal dialog and manages its ordered list of affiliate logo images. Show
 * builds the editor with the inspector as data context and wraps it in a DialogWindow whose OK
 * step succeeds only when the inspector reports no validation errors. Commands bound on the logo
 * list box add images picked from files, delete the selected images after a confirmation prompt,
 * and move a single selected image one place left or right. Each change refocuses the selection
 * and marks the editor dirty. The Inspector property reads the current data context, so the add
 * command stays disabled until that context is an Inspector.
 */
using System.ComponentModel.DataAnnotations;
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

namespace TorraRa.Wpf.Editors;

public partial class InspectorEditor : UserControl
{
    private void InitializeCommands()
    {
        // The bindings sit on the list box itself, so these commands are handled here only when
        // routed from the list box or its children.
        AffiliateLogosListBox.CommandBindings.AddMany([
            new CommandBinding(ApplicationCommands.Open, AffiliateLogos_Add_Executed, AffiliateLogos_Add_CanExecute),
            new CommandBinding(ApplicationCommands.Delete, AffiliateLogos_Delete_Executed, AffiliateLogos_Delete_CanExecute),
            new CommandBinding(CommonCommands.MoveLeft, AffiliateLogos_MoveLeft_Executed, AffiliateLogos_MoveLeft_CanExecute),
            new CommandBinding(CommonCommands.MoveRight, AffiliateLogos_MoveRight_Executed, AffiliateLogos_MoveRight_CanExecute)
        ]);
    }

    #region Affiliate Logos

    private void AffiliateLogos_Add_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        e.CanExecute = Inspector != null;
    }

    private void AffiliateLogos_Add_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var logos = ImageInfoUtil.OpenMultipleImageFiles("Select Affiliate Logos");
        // When no logos come back, the list and the dirty state are left unchanged.
        if (logos == null)
            return;

        Inspector?.AffiliateLogos.AddMany(logos);

        AffiliateLogosListBox.FocusSelectionIfAny();

        this.MarkDirty();
    }

    private void AffiliateLogos_Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        e.CanExecute = AffiliateLogosListBox.SelectedItems.Any();
    }

    private void AffiliateLogos_Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var logos = AffiliateLogosListBox.SelectedItems.OfType<ImageInfo>().ToList();
        // One selected logo gives "Affiliate Logo"; three give "3 Affiliate Logos".
        var title = logos.Count == 1 ? "Affiliate Logo" : $"{logos.Count} Affiliate Logos";
        // Deletion goes ahead unless the prompt returns false.
        if (Prompts.Delete(title) == false)
            return;

        Inspector?.AffiliateLogos.RemoveMany(logos);

        AffiliateLogosListBox.FocusSelectionIfAny();

        this.MarkDirty();
    }

    private void AffiliateLogos_MoveLeft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        // Moving left needs exactly one selected logo that is not already first, so its index must
        // be 1 or higher.
        e.CanExecute = AffiliateLogosListBox.SelectedItems.Count == 1 && AffiliateLogosListBox.SelectedIndex > 0;
    }

    private void AffiliateLogos_MoveLeft_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var currentIndex = AffiliateLogosListBox.SelectedIndex;
        var logos = Inspector?.AffiliateLogos;
        // Repeats the CanExecute rules; SelectedIndex is -1 when nothing is selected, and index 0
        // has nowhere to go.
        if (logos == null || AffiliateLogosListBox.SelectedItems.Count != 1 || currentIndex <= 0)
            return;

        // Moving to the neighbouring index swaps two items: with A, B, C and B selected at index
        // 1, Move(1, 0) yields B, A, C.
        logos.Move(currentIndex, currentIndex - 1);

        AffiliateLogosListBox.FocusSelectionIfAny();

        this.MarkDirty();
    }

    private void AffiliateLogos_MoveRight_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        // With three logos the bound is 2, so only indexes 0 and 1 may move right; with no
        // Inspector the bound is -1 and the command is disabled.
        e.CanExecute = AffiliateLogosListBox.SelectedItems.Count == 1 &&
                       AffiliateLogosListBox.SelectedIndex < (Inspector?.AffiliateLogos.Count ?? 0) - 1;
    }

    private void AffiliateLogos_MoveRight_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var currentIndex = AffiliateLogosListBox.SelectedIndex;
        var logos = Inspector?.AffiliateLogos;
        if (logos == null || AffiliateLogosListBox.SelectedItems.Count != 1 || currentIndex >= logos.Count - 1)
            return;

        logos.Move(currentIndex, currentIndex + 1);

        AffiliateLogosListBox.FocusSelectionIfAny();

        this.MarkDirty();
    }

    #endregion Affiliate Logos

    public InspectorEditor()
    {
        InitializeComponent();
        InitializeCommands();
    }

    public static bool Show(Window owner, Inspector inspector, bool isNewInspector)
    {
        var editor = new InspectorEditor { DataContext = inspector };
        // Sizes are given in inches: the dialog opens at 10 by 8 and has a minimum size of 8 by 6.
        var dialog = new DialogWindow(editor)
        {
            Title = isNewInspector ? "Add Inspector" : "Edit Inspector",
            Width = Globals.Inches(10),
            Height = Globals.Inches(8),
            MinWidth = Globals.Inches(8),
            MinHeight = Globals.Inches(6),
            OkAction = dialog => OkAction(dialog, inspector),
            OkButtonContent = isNewInspector ? "Add" : "Save"
        };

        // Keying the stored window state by the editor type makes every inspector dialog share one
        // saved state.
        WindowStateManager.SetWindowStateKey(dialog, typeof(InspectorEditor));

        // Any result other than true, including null, is reported as false.
        return dialog.ShowDialog(owner) == true;
    }

    private static void OkAction(DialogWindow dialogWindow, Inspector inspector)
    {
        // NullIfEmpty folds an empty error list into null, so this one null check covers both "no
        // errors" and "nothing reported".
        var errors = inspector.GetErrors()?.NullIfEmpty();
        if (errors != null)
        {
            var message = errors.Select(error => error.ErrorMessage).Join(Environment.NewLine);
            var content = "Please correct the following errors:\r\n\r\n" + message + "\t\t\t\t";

            Prompts.Error("Errors Found", content);
            // Returns without setting DialogResult, so a failed validation never yields a true
            // result from this action.
            return;
        }

        dialogWindow.DialogResult = true;
    }

    private Inspector? Inspector => DataContext as Inspector;

    /// <summary>
    /// Used by an inline converter in the XAML to turn each bound ImageInfo into a bitmap; a value
    /// of any other type fails the cast.
    /// </summary>
    [InUse(nameof(GetBitmapImage), "InlineConverter in XAML")]
    private object GetBitmapImage(object value) => ((ImageInfo)value).GetBitmapImage();
}
