/*
 * Container element for tree-list rows. It holds tree state (whether the row has children, whether
 * it is expanded, and the owning TreeList) along with appearance settings for hover, selected and
 * selected-inactive states, a selection corner radius and a content cursor. Everything is a
 * dependency property registered in the static constructor, so the values can be bound, styled and
 * set by triggers. The class has no logic of its own beyond storing these values. The default
 * style key points at TreeListItem itself, so a theme style keyed on this type applies instead of
 * the ListBoxItem style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

public class TreeListItem : ListBoxItem
{
    /// <summary>
    /// All of these static readonly fields get their values in the static constructor, which runs
    /// before any instance exists or any accessor is used.
    /// </summary>
    public static readonly DependencyProperty HasChildrenProperty, IsExpandedProperty,
        TreeListProperty,
        SelectionCornerRadiusProperty,
        MouseOverBackgroundProperty, MouseOverBorderBrushProperty,
        SelectedBackgroundProperty, SelectedBorderBrushProperty,
        SelectedInactiveBackgroundProperty, SelectedInactiveBorderBrushProperty,
        ContentCursorProperty;

    static TreeListItem()
    {
        // Plain metadata with no flags or callbacks, so setting these values does not by itself
        // invalidate layout or rendering. Any visual effect comes from whatever styles or
        // templates read them.
        HasChildrenProperty = DependencyProperty.Register(nameof(HasChildren), typeof(bool), typeof(TreeListItem),
            new FrameworkPropertyMetadata(false));
        IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(TreeListItem),
            new FrameworkPropertyMetadata(false));
        TreeListProperty = DependencyProperty.Register(nameof(TreeList), typeof(TreeList), typeof(TreeListItem),
            new FrameworkPropertyMetadata(default(TreeList)));
        // Uniform radius of 1 on all four corners unless a style overrides it.
        SelectionCornerRadiusProperty = DependencyProperty.Register(nameof(SelectionCornerRadius), typeof(CornerRadius),
            typeof(TreeListItem), new FrameworkPropertyMetadata(new CornerRadius(1)));
        // Every brush defaults to null, and a null brush paints nothing.
        MouseOverBackgroundProperty = DependencyProperty.Register(nameof(MouseOverBackground), typeof(Brush),
            typeof(TreeListItem), new FrameworkPropertyMetadata(default(Brush)));
        MouseOverBorderBrushProperty = DependencyProperty.Register(nameof(MouseOverBorderBrush), typeof(Brush),
            typeof(TreeListItem), new FrameworkPropertyMetadata(default(Brush)));
        SelectedBackgroundProperty = DependencyProperty.Register(nameof(SelectedBackground), typeof(Brush),
            typeof(TreeListItem), new FrameworkPropertyMetadata(default(Brush)));
        SelectedBorderBrushProperty = DependencyProperty.Register(nameof(SelectedBorderBrush), typeof(Brush),
            typeof(TreeListItem), new FrameworkPropertyMetadata(default(Brush)));
        SelectedInactiveBackgroundProperty = DependencyProperty.Register(nameof(SelectedInactiveBackground),
            typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(default(Brush)));
        SelectedInactiveBorderBrushProperty = DependencyProperty.Register(nameof(SelectedInactiveBorderBrush),
            typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(default(Brush)));
        // Cursor is fully qualified because System.Windows.Input is not imported here.
        ContentCursorProperty = DependencyProperty.Register(nameof(ContentCursor), typeof(System.Windows.Input.Cursor),
            typeof(TreeListItem), new FrameworkPropertyMetadata(default(System.Windows.Input.Cursor)));
        // Without this override the element would keep looking up the ListBoxItem style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListItem), new FrameworkPropertyMetadata(typeof(TreeListItem)));
    }

    public bool HasChildren
    {
        // The cast cannot fail on an unset value because the registered default is false.
        get => (bool)GetValue(HasChildrenProperty);
        set => SetValue(HasChildrenProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    /// <summary>
    /// Reference to the owning TreeList; null until something assigns it.
    /// </summary>
    public TreeList TreeList
    {
        get => (TreeList)GetValue(TreeListProperty);
        set => SetValue(TreeListProperty, value);
    }

    public CornerRadius SelectionCornerRadius
    {
        // CornerRadius is a struct, so the unboxing cast relies on the registered default of
        // CornerRadius(1).
        get => (CornerRadius)GetValue(SelectionCornerRadiusProperty);
        set => SetValue(SelectionCornerRadiusProperty, value);
    }

    public Brush MouseOverBackground
    {
        get => (Brush)GetValue(MouseOverBackgroundProperty);
        set => SetValue(MouseOverBackgroundProperty, value);
    }

    public Brush MouseOverBorderBrush
    {
        get => (Brush)GetValue(MouseOverBorderBrushProperty);
        set => SetValue(MouseOverBorderBrushProperty, value);
    }

    public Brush SelectedBackground
    {
        get => (Brush)GetValue(SelectedBackgroundProperty);
        set => SetValue(SelectedBackgroundProperty, value);
    }

    public Brush SelectedBorderBrush
    {
        get => (Brush)GetValue(SelectedBorderBrushProperty);
        set => SetValue(SelectedBorderBrushProperty, value);
    }

    public Brush SelectedInactiveBackground
    {
        get => (Brush)GetValue(SelectedInactiveBackgroundProperty);
        set => SetValue(SelectedInactiveBackgroundProperty, value);
    }

    public Brush SelectedInactiveBorderBrush
    {
        get => (Brush)GetValue(SelectedInactiveBorderBrushProperty);
        set => SetValue(SelectedInactiveBorderBrushProperty, value);
    }
    
    /// <summary>
    /// Default null.
    /// </summary>
    public System.Windows.Input.Cursor ContentCursor
    {
        get => (System.Windows.Input.Cursor)GetValue(ContentCursorProperty);
        set => SetValue(ContentCursorProperty, value);
    }
}
