/*
 * Edits a narrative type collection, which is the list box's ItemsSource, through routed commands
 * bound at construction. Move up, move down, add and delete change the collection and then fix the
 * selection. Cut, copy and paste report themselves unavailable. A mouse press outside any item,
 * made while focus is elsewhere, tries to focus the current selection.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

public class NarrativeTypesListBox : ListBox, ISupportsFocusFirst
{
    /// <summary>
    /// The CanExecute handlers set Handled, so routing stops at this control instead of reaching
    /// ancestors.
    /// </summary>
    private void InitializeCommands()
    {
        CommandBindings
            .Add(ApplicationCommands.Cut, CutCopy_Executed, CutCopy_CanExecute)
            .Add(ApplicationCommands.Copy, CutCopy_Executed, CutCopy_CanExecute)
            .Add(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute)
            .Add(CommonCommands.MoveUp, MoveUp_Executed, MoveUp_CanExecute)
            .Add(CommonCommands.MoveDown, MoveDown_Executed, MoveDown_CanExecute)
            .Add(Commands.AddNarrativeType, AddNarrativeType_Executed)
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
        ;
    }

    #region command handlers

    /// <summary>
    /// Reporting false keeps Cut and Copy disabled while this list handles them, even though an
    /// Executed handler is bound.
    /// </summary>
    private void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = false;
    }

    private void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        Prompts.Message("Copying...");
    }

    private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = false;
    }

    private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        Prompts.Message("Pasting...");
    }

    private void MoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Both index 0 and -1 (no selection) fail this test, so Move never receives a negative
        // target.
        e.CanExecute = SelectedIndex > 0;
    }

    private void MoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        NarrativeTypes?.Move(SelectedIndex, SelectedIndex - 1);
    }

    private void MoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // With 4 items, only indexes 0 to 2 qualify; index 3 is last, and -1 means nothing is
        // selected.
        e.CanExecute = NarrativeTypes is not null && NarrativeTypes.Count > 0 && SelectedIndex >= 0 && SelectedIndex < NarrativeTypes.Count - 1;
    }

    private void MoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        NarrativeTypes?.Move(SelectedIndex, SelectedIndex + 1);
    }

    private void AddNarrativeType_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (NarrativeTypes is null) return;
        // An empty list first offers the default set; if the user declines, it falls through and
        // adds one generated entry.
        if (NarrativeTypes.Count == 0)
        {
            if (Prompts.YesNo("Add Default Narrative Types",
                              "You do not have any narrative types defined.\r\n\r\nWould you like to add a default set to get you started?"))
            {
                NarrativeTypes.AddMany(NarrativeType.MakeDefaults());
                this.EnsureSelection(force: true);
                return;
            }
        }
        // OfType drops null names, so only real strings take part in the uniqueness check.
        var names = NarrativeTypes.Select(nt => nt.Name).OfType<string>();
        // The base name is the literal "NarrativeTypeName", made unique against the existing
        // names.
        var nt = new NarrativeType(nameof(NarrativeTypeName).MakeUnique(names), null);
        NarrativeTypes.Add(nt);
        SelectedItem = nt;
    }

    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = SelectedItem is NarrativeType;
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (SelectedItem is NarrativeType nt)
        {
            if (Prompts.Delete(nt, nt.Name) is false) return;
            if (NarrativeTypes is null) return;
            // The index is captured before removal, then clamped. For example, with 3 items,
            // deleting index 2 leaves Count 2, so idx becomes 1. Deleting the only item gives -1.
            var idx = SelectedIndex;
            NarrativeTypes.Remove(nt);
            if (idx >= NarrativeTypes.Count) idx = NarrativeTypes.Count - 1;
            SelectedIndex = idx;
            this.EnsureSelection(force: true);
        }
    }

    #endregion command handlers

    static NarrativeTypesListBox()
    {
        // These defaults make the theme style keyed to this type apply, and show the vertical
        // scrollbar only when needed.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(NarrativeTypesListBox), new FrameworkPropertyMetadata(typeof(NarrativeTypesListBox)));
        ScrollViewer.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(NarrativeTypesListBox), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));
    }

    public NarrativeTypesListBox()
    {
        InitializeCommands();
    }

    void ISupportsFocusFirst.FocusFirst()
    {
        this.EnsureSelection(force: true);
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        if (IsKeyboardFocusWithin is false)
        {
            // A null result means the press landed outside any ListBoxItem, such as on empty
            // space.
            if ((e.OriginalSource as DependencyObject)?.FindAncestorOfType<ListBoxItem>(includeSelf: false, stopAt: this) is null)
            {
                this.FocusSelectionIfAny();
            }
        }
        base.OnPreviewMouseDown(e);
    }

    public NarrativeTypeCollection? NarrativeTypes
    {
        // Any ItemsSource of another type reads as null, which makes the command handlers do
        // nothing.
        get => ItemsSource as NarrativeTypeCollection;
        set => ItemsSource = value;
    }
}
