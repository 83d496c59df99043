/*
 * Defines a list-box item with extra dependency properties for tree display. They cover whether
 * the item has children and is expanded, a reference to its TreeList, a selection corner radius,
 * brushes for mouse-over, selected and inactive-selected states, and a content cursor. None of the
 * properties has a change callback or layout options, so setting one does nothing in this class by
 * itself; any effect depends on what reads them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

public class TreeListItem : ListBoxItem
{
    static TreeListItem()
    {
        // Overriding the default style key makes WPF look up the theme style keyed by TreeListItem
        // instead of the one inherited from ListBoxItem. Without it the item would render with the
        // ListBoxItem style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListItem), new FrameworkPropertyMetadata(typeof(TreeListItem)));
    }

    /// <summary>
    /// Both flags default to false and are plain values; nothing here keeps them in step with each
    /// other or with any view model.
    /// </summary>
    public static readonly DependencyProperty HasChildrenProperty =
        DependencyProperty.Register(nameof(HasChildren), typeof(bool), typeof(TreeListItem), new FrameworkPropertyMetadata(false));
    
    public static readonly DependencyProperty IsExpandedProperty =
        DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(TreeListItem), new FrameworkPropertyMetadata(false));
    
    /// <summary>
    /// Defaults to null, so the getter returns null until something assigns the owning list, even
    /// though the property type is not marked nullable.
    /// </summary>
    public static readonly DependencyProperty TreeListProperty =
        DependencyProperty.Register(nameof(TreeList), typeof(TreeList), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    /// <summary>
    /// The default is a uniform radius of 1 on all four corners.
    /// </summary>
    public static readonly DependencyProperty SelectionCornerRadiusProperty =
        DependencyProperty.Register(nameof(SelectionCornerRadius), typeof(CornerRadius), typeof(TreeListItem), new FrameworkPropertyMetadata(new CornerRadius(1)));

    /// <summary>
    /// All six brushes default to null, and a null brush paints nothing in WPF, so a state shows no
    /// colour until a value is supplied.
    /// </summary>
    public static readonly DependencyProperty MouseOverBackgroundProperty =
        DependencyProperty.Register(nameof(MouseOverBackground), typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    public static readonly DependencyProperty MouseOverBorderBrushProperty =
        DependencyProperty.Register(nameof(MouseOverBorderBrush), typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    public static readonly DependencyProperty SelectedBackgroundProperty =
        DependencyProperty.Register(nameof(SelectedBackground), typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    public static readonly DependencyProperty SelectedBorderBrushProperty =
        DependencyProperty.Register(nameof(SelectedBorderBrush), typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    public static readonly DependencyProperty SelectedInactiveBackgroundProperty =
        DependencyProperty.Register(nameof(SelectedInactiveBackground), typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    public static readonly DependencyProperty SelectedInactiveBorderBrushProperty =
        DependencyProperty.Register(nameof(SelectedInactiveBorderBrush), typeof(Brush), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    /// <summary>
    /// Defaults to null. As with the brushes, no metadata flag invalidates layout or rendering when
    /// it changes.
    /// </summary>
    public static readonly DependencyProperty ContentCursorProperty =
        DependencyProperty.Register(nameof(ContentCursor), typeof(Cursor), typeof(TreeListItem), new FrameworkPropertyMetadata(null));
    
    public bool HasChildren
    {
        get => (bool)GetValue(HasChildrenProperty);
        set => SetValue(HasChildrenProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    public TreeList TreeList
    {
        get => (TreeList)GetValue(TreeListProperty);
        set => SetValue(TreeListProperty, value);
    }
    
    public CornerRadius SelectionCornerRadius
    {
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
    
    public Cursor ContentCursor
    {
        get => (Cursor)GetValue(ContentCursorProperty);
        set => SetValue(ContentCursorProperty, value);
    }
}
