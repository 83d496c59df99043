/*
 * Opens a dialog that edits a library's estimate template directly, showing a details panel above
 * an items table. There is no cancel, and OK simply closes. While the dialog is open, any item
 * added to the template starts excluded. The handler is removed in finally, so it is detached even
 * if ShowDialog throws.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Windows;
using TorraRa.Model;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.Editors;

public static class LibraryEstimateEditor
{
    public static void Edit(Window owner, Model.Library library)
    {
        Estimate estimate = library.Estimate;

        var details = new EstimateDetailsPanel
        {
            IsTemplate = true,
            Margin = new Thickness(0, 0, 0, 8),
        };

        var itemsTable = new EstimateItemsTable { EstimateItems = estimate.Items };
        // The details panel is docked to the top, and the table, as the last child, fills the
        // rest.
        DockPanel.SetDock(details, Dock.Top);

        var content = new DockPanel { DataContext = estimate, Width = 640, Height = 520 };
        content.Children.Add(details);
        content.Children.Add(itemsTable);

        var dialog = new DialogWindow(content)
        {
            Title = "Estimate / Proposal Template",
            SizeToContent = SizeToContent.WidthAndHeight,
            OkAction = dialog => dialog.DialogResult = true,
        };
        // Edits apply straight to the estimate with no copy to revert, so only OK is offered.
        dialog.CancelButton.Visibility = Visibility.Collapsed;

        estimate.Items.CollectionChanged += OnItemsChanged;
        try
        {
            dialog.ShowDialog(owner);
        }
        finally
        {
            estimate.Items.CollectionChanged -= OnItemsChanged;
        }
    }

    internal static void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Remove, replace, move and reset changes are ignored.
        if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems is null)
        {
            return;
        }

        foreach (EstimateItem item in e.NewItems.OfType<EstimateItem>())
        {
            // Items added to the template start unchecked.
            item.IsIncluded = false;
        }
    }
}
