/*
 * A user control that carries two string dependency properties, Text and SubText, each with a
 * placeholder default used until it is set. The static constructor keys its default style to the
 * ListLabel type, so its look comes from a theme style rather than from the base UserControl
 * style.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

public class ListLabel : UserControl
{
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ListLabel), new FrameworkPropertyMetadata("<Not set>"));
    public static readonly DependencyProperty SubTextProperty = DependencyProperty.Register("SubText", typeof(string), typeof(ListLabel), new FrameworkPropertyMetadata("(one per line)"));

    static ListLabel()
    {
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ListLabel), new FrameworkPropertyMetadata(typeof(ListLabel)));
    }

    public string Text {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    public string SubText {
        get => (string)GetValue(SubTextProperty);
        set => SetValue(SubTextProperty, value);
    }
}
