/*
 * Editor for a Narrative with tabs for its text, images, notes and estimate items. While it is
 * loaded, it watches the narrative's images and estimate items so that new entries take their
 * included flag from the narrative's report-item flag. Whenever an entry becomes included in a
 * report-item narrative, the narrative itself is marked included. Subscriptions are added on
 * Loaded and removed on Unloaded, so the collections hold no handlers while the editor is
 * unloaded.
 */
using BriroZo.Core;
using BriroZo.Model;
using TorraRa.Model;
using TorraRa.Wpf.TabbedEditors.Tabs;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.TabbedEditors;


public class NarrativeEditor : EditorBase<Narrative>
{
    public NarrativeEditor(Narrative narrative) : base(narrative)
    {
        Loaded += NarrativeEditor_Loaded;
        Unloaded += NarrativeEditor_Unloaded;
    }


    protected override TabItem[] InitializeTabs(Narrative narrative) =>
    [
        new NarrativeTab(narrative),
        new ImagesTab(narrative.Images),
        new NotesTab(narrative),
        new EstimateItemsTab(narrative)
    ];


    private void NarrativeEditor_Loaded(object sender, RoutedEventArgs e)
    {
        EditedItem.Images.CollectionChanged += Images_CollectionChanged;
        EditedItem.Images.ItemPropertyChanged += Images_ItemPropertyChanged;
        EditedItem.EstimateItems.CollectionChanged += EstimateItems_CollectionChanged;
        EditedItem.EstimateItems.ItemPropertyChanged += EstimateItems_ItemPropertyChanged;
    }


    private void NarrativeEditor_Unloaded(object sender, RoutedEventArgs e)
    {
        EditedItem.Images.CollectionChanged -= Images_CollectionChanged;
        EditedItem.Images.ItemPropertyChanged -= Images_ItemPropertyChanged;
        EditedItem.EstimateItems.CollectionChanged -= EstimateItems_CollectionChanged;
        EditedItem.EstimateItems.ItemPropertyChanged -= EstimateItems_ItemPropertyChanged;
    }


    private void Images_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Only additions matter. Removals, replacements and resets are ignored.
        if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems is null)
            return;

        // For example, an image added to a report-item narrative becomes included, and the
        // narrative is then marked included below.
        foreach (var image in e.NewItems.OfType<AnnotatedImage>())
            image.IsIncluded = EditedItem.IsReportItem;

        IncludeIfReportItem();
    }

    private void Images_ItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Reacts only when an image switches to included. Clearing the flag never unmarks the
        // narrative.
        if (e.PropertyName != nameof(AnnotatedImage.IsIncluded) || sender is not AnnotatedImage image || !image.IsIncluded)
            return;

        IncludeIfReportItem();
    }

    private void EstimateItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems is null)
            return;

        foreach (var estimateItem in e.NewItems.OfType<EstimateItem>())
            estimateItem.IsIncluded = EditedItem.IsReportItem;

        IncludeIfReportItem();
    }

    private void EstimateItems_ItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Same rule as for images: only a change to included propagates.
        if (e.PropertyName != nameof(EstimateItem.IsIncluded) || sender is not EstimateItem estimateItem || !estimateItem.IsIncluded)
            return;

        IncludeIfReportItem();
    }


    // Has to have at least one if included...
    private void IncludeIfReportItem()
    {
        if (EditedItem.IsReportItem)
            EditedItem.IsIncluded = true;
    }
}
