/*
 * Turns the current item into an editor. It looks up the registered editor type, then raises a
 * bubbling GetEditor event so ancestors can supply an editor instance or swap the type. When no
 * editor results, it falls back to the item itself. It also handles the layout-reset command so
 * that command stops here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BriroZo.Wpf.Layout;

namespace BriroZo.Wpf.Controls.ItemEditors;

public partial class ItemEditorPresenter : ContentPresenter
{
    public ItemEditorPresenter()
    {
        InitializeComponent();
        InitializeCommands();
    }

    void InitializeCommands()
    {
        CommandBindings.Add(LayoutManager.ResetLayout, ResetUI_Executed);
    }

    private void ResetUI_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        // Marking the command handled ends its routing at this presenter.
        e.Handled = true;
    }

    public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(ItemEditorPresenter), new FrameworkPropertyMetadata(null));

    public object? CurrentItem
    {
        get => GetValue(CurrentItemProperty);
        set => SetValue(CurrentItemProperty, value);
    }

    public class GetEditorEventArgs : RoutedEventArgs
    {
        public GetEditorEventArgs() : base(GetEditorEvent)
        {}

        public required object Item { get; set; }
        public Type? EditorType { get; set; }
        public FrameworkElement? Editor { get; set; }
    }

    public static RoutedEvent GetEditorEvent = EventManager.RegisterRoutedEvent(nameof(GetEditor), RoutingStrategy.Bubble, typeof(EventHandler<GetEditorEventArgs>), typeof(ItemEditorPresenter));

    public event EventHandler<GetEditorEventArgs> GetEditor
    {
        add => AddHandler(GetEditorEvent, value);
        remove => RemoveHandler(GetEditorEvent, value);
    }
    
    protected void OnGetEditor(GetEditorEventArgs e)
    {
        RaiseEvent(e);
    }

    public object? CurrentItem_Convert(object? value)
    {
        if (value == null)
            return null;
        
        var editorType = ItemEditorManager.GetEditorTypeForItem(value);
        
        var getEditorEventArgs = new GetEditorEventArgs
        {
            Item = value,
            EditorType = editorType
        };
        
        OnGetEditor(getEditorEventArgs);

        var editorFromHandler = getEditorEventArgs.Editor;
        var chosenEditorType = getEditorEventArgs.EditorType;
        
        // An editor from a handler wins. Otherwise the chosen type is created through its
        // parameterless constructor, and the as-cast turns an instance that is not a
        // FrameworkElement into null, which leads to returning the raw item.
        var editor = editorFromHandler ?? (chosenEditorType is not null ? Activator.CreateInstance(getEditorEventArgs.EditorType!) : null) as FrameworkElement;

        if (editor is not null)
        {
            // An editor that a handler already gave a data context keeps it.
            editor.DataContext ??= value;
                
            return editor;
        }
        
        return value;
    }
}
