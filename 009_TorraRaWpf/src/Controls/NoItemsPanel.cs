/*
 * Shows a text message, "No Items" unless set, in a control styled by its default style key; a
 * mouse press on it asks WPF to move keyboard focus from it in the First direction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf;

namespace TorraRa.Wpf.Controls;

public class NoItemsPanel : Control
{
    public static readonly DependencyProperty TextProperty = DependencyProperty
        .Register(nameof(Text), typeof(string), typeof(NoItemsPanel), new FrameworkPropertyMetadata("No Items"));

    static NoItemsPanel()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(NoItemsPanel), new FrameworkPropertyMetadata(typeof(NoItemsPanel)));
    }


    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        base.OnMouseDown(e);
        MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
    }


    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
