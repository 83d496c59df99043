/*
 * A TextBox subclass that, on every preview mouse-down, calls FocusFirst(false). On a left-button
 * triple click it selects all text and marks the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.Controls;
/// <summary>Interaction logic for SelectableTextBlock.xaml</summary> 
public partial class SelectableTextBlock : TextBox
{
    public SelectableTextBlock() => InitializeComponent();
    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        this.FocusFirst(false);
        if (e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 3)
        {
            SelectAll();
            e.Handled = true;
        }
    }
}
