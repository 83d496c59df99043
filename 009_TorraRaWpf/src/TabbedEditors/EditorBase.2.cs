/*
 * Generic base for tabbed editors. Its constructor asks the subclass for the tabs. On first load
 * it reselects whichever tab type was last chosen in any editor. Dirty checks, saving and
 * discarding are passed to the selected tab only.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;

namespace TorraRa.Wpf.TabbedEditors
{
    public abstract class EditorBase<TEditedItem> : EditorBase, ISupportsIsDirtyCheck, ISupportsFocusFirst
    {
        protected EditorBase(TEditedItem editedItem)
        {
            EditedItem = editedItem;
            // InitializeTabs runs inside this base constructor, before any derived constructor
            // body, so overrides may use only the item passed in.
            TabItem[] tabs = InitializeTabs(editedItem);
            Items.AddMany(tabs);
            Loaded += EditorBase_Loaded;
        }
        
        protected abstract TabItem[] InitializeTabs(TEditedItem editedItems);
        
        public TEditedItem EditedItem { get; }
        
        private void EditorBase_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= EditorBase_Loaded;   // Make this a one-time initialization

            IEnumerable<TabItem> allTabItems = Items.OfType<TabItem>();
            // Tabs are matched by exact type. After a NarrativeEditor left on ImagesTab, a
            // CategoryEditor finds no ImagesTab and records its own first tab's type instead.
            TabItem? previousTab = allTabItems.FirstOrDefault(tab => tab.GetType() == LastSelectedTabType);

            if (previousTab != null)
                 SelectedItem = previousTab;
            else LastSelectedTabType = allTabItems.FirstOrDefault()?.GetType();
            SelectionChanged += EditorBase_SelectionChanged;
        }

        private void EditorBase_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            LastSelectedTabType = SelectedItem?.GetType();

        /// <summary>
        /// A selected tab without the interface counts as clean, and saving it reports success.
        /// </summary>
        public bool IsDirty => (SelectedItem as ISupportsIsDirtyCheck)?.IsDirty ?? false;
        public bool SaveChanges()   => (SelectedItem as ISupportsIsDirtyCheck)?.SaveChanges() ?? true;
        public void DiscardChanges() => (SelectedItem as ISupportsIsDirtyCheck)?.DiscardChanges();
        
        void ISupportsFocusFirst.FocusFirst()
        {
            SelectedIndex = 0;
            if (Items.OfType<TabItem>().FirstOrDefault() is not { } tab) return;
            tab.FocusFirst();
        }
    }
}
