/*
 * A list box for editing a NarrativeTypeCollection bound through ItemsSource, with its own
 * handlers for moving, adding and deleting entries. The constructor registers the command
 * bindings, and each handler reads NarrativeTypes, which is null when ItemsSource holds some other
 * type; in that case the move, add and delete actions do nothing. Adding or deleting an item
 * changes the selection afterwards, so keyboard commands keep a current item to act on. Mouse
 * presses outside any item, made while focus is elsewhere, send focus to the selected item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;

using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

public class NarrativeTypesListBox : ListBox, ISupportsFocusFirst
{
    /// <summary>
    /// Each binding pairs a routed command with the handlers below; AddNarrativeType has no
    /// CanExecute handler and so stays enabled.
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
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);
    }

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
        // This is false both for the first item and for no selection (-1), so Move never gets a
        // negative target index.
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
        // The property pattern rejects a null or empty collection before Count is read for the
        // range check.
        e.CanExecute = NarrativeTypes is { Count: > 0 } && SelectedIndex.IsInRange(0, NarrativeTypes.Count - 1, System.MathEx.RangeOptions.Partial);
    }

    private void MoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        NarrativeTypes?.Move(SelectedIndex, SelectedIndex + 1);
    }

    private void AddNarrativeType_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Returns without acting when ItemsSource is not a NarrativeTypeCollection.
        if (NarrativeTypes is not { } narrativeTypes) return;

        // An empty list first offers the default set; declining falls through and adds one named
        // entry instead.
        if (narrativeTypes.Count == 0)
        {
            var title = "Add Default Narrative Types";
            var message = "You do not have any narrative types defined.\r\n\r\nWould you like to add a default set to get you started?";
            if (Prompts.YesNo(title, message))
            {
                narrativeTypes.AddMany(NarrativeType.MakeDefaults());
                this.EnsureSelection(true);
                return;
            }
        }

        // OfType drops null names so that only real names take part in the uniqueness check.
        var occupiedNames = narrativeTypes.Select(nt => nt.Name).OfType<string>();
        var name = "NarrativeTypeName".MakeUnique(occupiedNames, startNumberingAt: StringExtensions.StartNumberingAt.One);

        var newNarrativeType = new NarrativeType(name, default, default);
        narrativeTypes.Add(newNarrativeType);
        // Selecting the new entry makes it the target of the next move or delete.
        SelectedItem = newNarrativeType;
    }

    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = SelectedItem is NarrativeType;
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (SelectedItem is NarrativeType narrativeType)
        {
            // Nothing changes if the prompt is declined.
            if (!Prompts.Delete(narrativeType, narrativeType.Name) || NarrativeTypes is not { } narrativeTypes) return;
            // The index is read before Remove because removing the item changes SelectedIndex.
            var index = SelectedIndex;
            narrativeTypes.Remove(narrativeType);
            // Clamps past the end: deleting index 2 of 3 leaves Count 2, so the selection moves to
            // index 1; deleting the only item gives -1, meaning no selection.
            if (!(index < narrativeTypes.Count)) index = narrativeTypes.Count - 1;
            SelectedIndex = index;
            this.EnsureSelection(true);
        }
    }


    static NarrativeTypesListBox()
    {
        // Points the control at its own default style; the vertical scroll bar stays visible even
        // when the list is short.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(NarrativeTypesListBox), new FrameworkPropertyMetadata(typeof(NarrativeTypesListBox)));
        ScrollViewer.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(NarrativeTypesListBox), new FrameworkPropertyMetadata(ScrollBarVisibility.Visible));
    }

    public NarrativeTypesListBox()
    {
        InitializeCommands();
    }

    #region ISupportsFocusFirst Members --------------------------------------------------------------------------------

    /// <summary>
    /// Focus-first requests only make sure there is a selection, through the same helper the add
    /// and delete paths use.
    /// </summary>
    void ISupportsFocusFirst.FocusFirst() => this.EnsureSelection(true);

    #endregion ISupportsFocusFirst Members -----------------------------------------------------------------------------


    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        if (!IsKeyboardFocusWithin)
        {
            // If not clicking on a list item, focus the selection
            if (e.OriginalSource is not DependencyObject source || source.FindAncestorOfType<ListBoxItem>(includeSelf: false, stopAt: this) is null)
                SelectorExtensions.FocusSelectionIfAny(this);
        }
        // The base handler still runs, so clicks on items select them as usual.
        base.OnPreviewMouseDown(e);
    }


    public NarrativeTypeCollection? NarrativeTypes
    {
        get => ItemsSource as NarrativeTypeCollection;
        set => ItemsSource = value;
    }
}
