/*
 * Turns an item into the element that edits it. CurrentItem_Convert first asks ItemEditorManager
 * for a registered editor type. It then raises the bubbling GetEditor event, so ancestors can
 * supply a ready editor or substitute a different type. Finally it creates the editor and hands it
 * the item as DataContext. If no editor results, the item itself is returned for plain display.
 * The presenter also absorbs the ResetLayout command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.Controls.ItemEditors
{
    /// <summary>
    /// Interaction logic for ItemEditorPresenter.xaml
    /// </summary>
    public partial class ItemEditorPresenter : ContentPresenter
    {
        public ItemEditorPresenter()
        {
            InitializeComponent();
            InitializeCommands();
        }

        #region Bindable Properties

        /// <summary>
        /// Holds the item being edited; null by default.
        /// </summary>
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(
                nameof(CurrentItem),
                typeof(object),
                typeof(ItemEditorPresenter),
                new FrameworkPropertyMetadata(default(object)));

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        #endregion

        #region Events and EventHandlers

        /// <summary>
        /// Bubbles from the presenter up through its ancestors, which can each inspect or change
        /// the proposed editor.
        /// </summary>
        public static RoutedEvent GetEditorEvent =
            EventManager.RegisterRoutedEvent(
                nameof(GetEditor),
                RoutingStrategy.Bubble,
                typeof(EventHandler<GetEditorEventArgs>),
                typeof(ItemEditorPresenter));

        public class GetEditorEventArgs : RoutedEventArgs
        {
            public GetEditorEventArgs() : base(GetEditorEvent)
            {
            }

            public object Item { get; set; }
            public Type EditorType { get; set; }
            public FrameworkElement Editor { get; set; }
        }

        public event EventHandler<GetEditorEventArgs> GetEditor
        {
            add { base.AddHandler(GetEditorEvent, value); }
            remove { base.RemoveHandler(GetEditorEvent, value); }
        }

        protected void OnGetEditor(GetEditorEventArgs e)
        {
            RaiseEvent(e);
        }

        #endregion

        public object CurrentItem_Convert(object value)
        {
            if (value == null) return null;
            var editorType = ItemEditorManager.GetEditorTypeForItem(value);
            // EditorType starts as the registered editor type, which may be null. Handlers may
            // replace it or set Editor directly.
            var e = new GetEditorEventArgs
            {
                Item = value,
                EditorType = editorType
            };
            OnGetEditor(e);
            // Precedence is a handler-supplied Editor, then an instance of EditorType, then
            // nothing.
            var editorElement = e.Editor ?? (e.EditorType != null ? Activator.CreateInstance(e.EditorType) as FrameworkElement : null);
            if (editorElement != null)
            {
                // Leaves alone a DataContext that a handler already assigned.
                if (editorElement.DataContext == null)
                    editorElement.DataContext = value;
                return editorElement;
            }

            return value;
        }

        private void InitializeCommands()
        {
            CommandBindings.Add(Layout.LayoutManager.ResetLayout, ResetUI_Executed);
        }

        private void ResetUI_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking the command handled stops ResetLayout from routing beyond this presenter.
            e.Handled = true;
        }
    }
}
