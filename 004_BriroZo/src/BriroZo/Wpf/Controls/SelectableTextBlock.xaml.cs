/*
 * A TextBox subclass where a left triple click selects all of its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.Controls;

public partial class SelectableTextBlock : TextBox
{
    public SelectableTextBlock()
    {
        InitializeComponent();
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        this.FocusFirst(false);

        // Marked handled so the rest of the mouse-down route treats the triple click as consumed.
        if (e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 3)
        {
            SelectAll();
            e.Handled = true;
        }
    }
}
