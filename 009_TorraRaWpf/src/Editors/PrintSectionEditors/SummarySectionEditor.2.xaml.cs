/*
 * Edits a summary section: which narrative types it includes, plus text style, color style and
 * images per row. The list box shows one SummarySectionNarrativeType wrapper per narrative type,
 * and inclusion is toggled by clicking a check box area, by the ItemChosen and ToggleItem
 * commands, or by a key handled in PreviewKeyDown.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for SummarySectionEditor.xaml
/// </summary>
public partial class SummarySectionEditor : DockPanel
{
    private void InitializeCommands()
    {
        // Both commands toggle the list box's selection as a group rather than one item.
        NarrativeTypesListBox.CommandBindings
            .Add(CommonCommands.ItemChosen, ToggleNarrativeType_Executed)
            .Add(CommonCommands.ToggleItem, ToggleNarrativeType_Executed);
    }

    private void ToggleNarrativeType_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        NarrativeTypesListBox.ToggleSelection();
    }

    public SummarySectionEditor(SummarySection summarySection)
    {
        DataContext = summarySection;
        SummarySection = summarySection;
        InitializeComponent();
        InitializeUI();
        InitializeCommands();
    }

    private void InitializeUI()
    {
        // Without an owning collection or a Context, the list box gets no items, but the combos
        // are still set.
        if (SummarySection.OwningCollection?.PrintConfiguration.Context is Context context)
        {
            // Union merges defined and undefined narrative types and drops any type present in
            // both, so each appears once.
            var items = context.NarrativeTypes.Union(context.GetUndefinedNarrativeTypes()) 
                .Select(nt => new SummarySectionNarrativeType(SummarySection, nt)) 
                .ToImmutableList();
            NarrativeTypesListBox.ItemsSource = items;
        }

        NarrativeTextStyleCombo.SelectedIndex = (int)SummarySection.NarrativeTextStyle;
        NarrativeColorStyleCombo.SelectedIndex = (int)SummarySection.NarrativeColorStyle;
        ImagesPerRowCombo.SelectedIndex = SummarySection.ImagesPerRow;
    }

    public SummarySection SummarySection { get; }

    private void NarrativeTextStyleCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
         SummarySection.NarrativeTextStyle = (NarrativeTextStyle)NarrativeTextStyleCombo.SelectedIndex;

    private void NarrativeColorStyleCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            SummarySection.NarrativeColorStyle = (NarrativeColorStyle)NarrativeColorStyleCombo.SelectedIndex;

    private void ImagesPerRowCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
        SummarySection.ImagesPerRow = ImagesPerRowCombo.SelectedIndex;

    private void CheckBoxArea_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not FrameworkElement element || element.DataContext is not SummarySectionNarrativeType clickedItem)
            return;

        ListBox? listBox = element.FindAncestorOfType<ListBox>();

        // A click on an item inside the current selection toggles the whole selection; marking the
        // event handled keeps the list box from resetting the selection to just this item.
        if (listBox != null && listBox.SelectedItems.Contains(clickedItem))
        {
            if (element.FindAncestorOfType<ISupportsToggleSelection>() is { } toggleable)
            {
                e.Handled = true; // Stop event from bubbling up and clearing selection
                toggleable.ToggleSelection();
                return;
            }
        }

        // Otherwise, toggle only the clicked item
        clickedItem.IsIncluded = !clickedItem.IsIncluded;
    }

    /// <summary>
    /// The event is marked handled only when TryRespondToKeyEvent returns true; otherwise the list
    /// box processes the key as usual.
    /// </summary>
    private void NarrativeTypesListBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) => 
        e.Handled = CommonCommands.ToggleItem.TryRespondToKeyEvent(e, this);
}
