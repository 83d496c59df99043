/*
 * A user control carrying two string dependency properties, Text and SubText, each showing a
 * placeholder until it is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

public class ListLabel : UserControl
{
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text),
        typeof(string),
        typeof(ListLabel),
        new FrameworkPropertyMetadata("<Not set>"));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public static readonly DependencyProperty SubTextProperty = DependencyProperty.Register(
        nameof(SubText),
        typeof(string),
        typeof(ListLabel),
        new FrameworkPropertyMetadata("(one per line)"));

    public string SubText
    {
        get => (string)GetValue(SubTextProperty);
        set => SetValue(SubTextProperty, value);
    }

    static ListLabel()
    {
        // Keys the default style to this type, so the control's look comes from a style targeting
        // ListLabel rather than from the inherited UserControl style.
        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(ListLabel),
            new FrameworkPropertyMetadata(typeof(ListLabel)));
    }
}
