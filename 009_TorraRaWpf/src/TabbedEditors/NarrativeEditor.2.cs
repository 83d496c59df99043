/*
 * Edits a Narrative in narrative, images and notes tabs. While the editor is loaded, any change to
 * the image collection marks a report narrative as included.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model;
using TorraRa.Wpf.TabbedEditors.Tabs;

namespace TorraRa.Wpf.TabbedEditors
{
    public class NarrativeEditor : EditorBase<Narrative>
    {
        public NarrativeEditor(Narrative narrative) : base(narrative)
        {
            // Subscribing only between Loaded and Unloaded keeps the image collection from holding
            // this editor after it leaves the visual tree. A later reload subscribes again.
            Loaded   += NarrativeEditor_Loaded;
            Unloaded += NarrativeEditor_Unloaded;
        }

        protected override TabItem[] InitializeTabs(Narrative narrative) =>
        [
            new NarrativeTab(narrative),
            new ImagesTab(narrative.Images),
            new NotesTab(narrative)
        ];
        
        private void NarrativeEditor_Loaded(object sender, RoutedEventArgs e) =>
            EditedItem.Images.CollectionChanged += Images_CollectionChanged;

        private void NarrativeEditor_Unloaded(object sender, RoutedEventArgs e) =>
            EditedItem.Images.CollectionChanged -= Images_CollectionChanged;

        private void Images_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (EditedItem.IsReportItem)
                EditedItem.IsIncluded = true;
        }
    }
}
