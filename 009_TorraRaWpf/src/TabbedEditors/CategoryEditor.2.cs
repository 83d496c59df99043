/*
 * Edits a Category in two tabs, CategoryTab then NotesTab; the first tab listed is used when no
 * earlier tab choice applies.
 */
using System.Windows.Controls;
using TorraRa.Model;
using TorraRa.Wpf.TabbedEditors.Tabs;

namespace TorraRa.Wpf.TabbedEditors
{
    public class CategoryEditor(Category category) : EditorBase<Category>(category)
    {
        protected override TabItem[] InitializeTabs(Category category) =>
        [
            new CategoryTab(category),
            new NotesTab(category)
        ];
    }
}
