/*
 * Shows a modal list of the report's estimate items that are not yet included, and returns either
 * the items the user picked or a request to create a new one. Pick filters the items and wraps a
 * private picker instance in a DialogWindow. Once the dialog closes, it reads DialogResult
 * together with the IsCreateNewChosen flag that the New button sets. The OK button, the ItemChosen
 * command and the New button all close the dialog by setting DialogResult on the host window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Windows;
using TorraRa.Model;

namespace TorraRa.Wpf.Dialogs;

public partial class GeneralEstimateItemPicker : UserControl {
    public abstract record Result {
        public sealed record Picked(IReadOnlyList<EstimateItem> Items) : Result;

        public sealed record CreateNew : Result;
    }

    private GeneralEstimateItemPicker(IReadOnlyList<EstimateItem> availableItems) {
        InitializeComponent();

        ItemsListBox.ItemsSource = availableItems;
        ItemsListBox.CommandBindings.Add(CommonCommands.ItemChosen, ItemChosen_Executed);
    }

    private bool IsCreateNewChosen { get; set; }

    /// <summary>
    /// Filters Items by membership in SelectedItems, so the result follows list order rather than
    /// the order of clicks.
    /// </summary>
    private List<EstimateItem> SelectedItems => ItemsListBox.Items.OfType<EstimateItem>().Where(ItemsListBox.SelectedItems.Contains).ToList();

    public static Result? Pick(Window? owner, Report report) {
        var availableItems = report.Estimate.Items.Where(estimateItem => !estimateItem.IsIncluded).ToList();

        // With nothing left to pick, the dialog is skipped and the caller goes straight to
        // creating a new item.
        if (availableItems.Count == 0) {
            return new Result.CreateNew();
        }

        var picker = new GeneralEstimateItemPicker(availableItems);

        var dialog = new DialogWindow(picker) {
            Title = "Add General Items",
            OkButtonContent = "Add",
            SizeToContent = SizeToContent.Height,
            ResizeMode = ResizeMode.NoResize,

            IsOkAllowed = () => picker.ItemsListBox.SelectedItems.Count > 0,
            OkAction = dialog => dialog.DialogResult = true
        };

        var result = owner is null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
        // Cancel or closing the window yields false or null, and both map to a null Result.
        if (result != true) { return null; }

        // The flag is checked first, so pressing New wins even when rows are also selected.
        return picker.IsCreateNewChosen ? new Result.CreateNew() : new Result.Picked(picker.SelectedItems);
    }

    private void NewItemButton_Click(object sender, RoutedEventArgs e) {
        IsCreateNewChosen = true;
        Window.GetWindow(this).DialogResult = true;
    }

    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e) {
        // Marking the command handled keeps it from routing further once it has closed the dialog.
        e.Handled = true;
        Window.GetWindow(this).DialogResult = true;
    }
}
