/*
 * Editor for a Category, showing a tab for its own fields and a notes tab, with the tab handling
 * inherited from EditorBase.
 */
using TorraRa.Model;
using TorraRa.Wpf.TabbedEditors.Tabs;
using System.Windows.Controls;

namespace TorraRa.Wpf.TabbedEditors;


public class CategoryEditor : EditorBase<Category>
{
    public CategoryEditor(Category category) : base(category) { }


    protected override TabItem[] InitializeTabs(Category category) =>
    [
        new CategoryTab(category),
        new NotesTab(category)
    ];
}
