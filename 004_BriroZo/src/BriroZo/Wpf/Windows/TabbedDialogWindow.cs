/*
 * Builds a DialogWindow whose content is a TabControl over the given tabs, selecting the requested
 * tab or else the first one. It sets the inherited ScrollViewer's padding and turns off vertical
 * scrolling. It also offers a helper that makes a borderless, multi-line text editor bound to a
 * caller's binding.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Layout;

namespace BriroZo.Wpf.Windows;

public class TabbedDialogWindow : DialogWindow
{
    public TabbedDialogWindow(TabItem[] tabItems, TabItem? initialTabItem = null) : base(MakeTabControl(tabItems, initialTabItem))
    {
        ScrollViewer.SetBinding(PaddingProperty, new StandardMargins(2));
        // With vertical scrolling off, each tab's own content, such as an editor from
        // MakeTextBoxEditor, does its own scrolling.
        ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
    }

    private static TabControl MakeTabControl(TabItem[] tabItems, TabItem? initialTabItem = null)
    {
        var tabControl = new TabControl
                         {
                             ItemsSource = tabItems,
                             SelectedItem = initialTabItem ?? tabItems.FirstOrDefault()
                         };

        return tabControl;
    }

    public static TextBox MakeTextBoxEditor(System.Windows.Data.Binding binding)
    {
        var editor = new TextBox
        {
            BorderThickness = new(),
            AcceptsReturn = true,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };

        editor.SetBinding(TextBox.TextProperty, binding);
        editor.SetBinding(PaddingProperty, new StandardMargins(4));

        return editor;
    }
}
