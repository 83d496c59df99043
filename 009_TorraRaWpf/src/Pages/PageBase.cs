/*
 * An abstract WPF DockPanel base for pages that publishes the page's context and the current
 * selection as inherited read-only attached properties, so any descendant element can read them.
 * Derived pages push a selection through SetActiveItems, which updates the item, item-list and
 * set-type properties together. On Loaded the page finds its ContextEditorWindow and subscribes to
 * its Closing event, and on Unloaded it unsubscribes. A closing is cancelled when CanClose returns
 * false, which happens only when the page is dirty and SaveChanges fails. GetEditorForItem builds
 * an editor control for a selection and binds the move-to commands to this page's handlers.
 */
using System.Windows.Controls;
using System.Windows;
using TorraRa.Model;
using TorraRa.Wpf.Windows;
using BriroZo.Core.Exceptions;
using System.ComponentModel;
using BriroZo.Core.Interfaces;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Input;
using TorraRa.Wpf.TabbedEditors;

namespace TorraRa.Wpf.Pages
{
    public abstract class PageBase : DockPanel, ISupportsIsDirtyCheck
    {
        public enum ActiveItemsSetTypeEnum { None, SingleType, MultipleTypes }

        /// <summary>
        /// Registered read-only with a private key, so only PageBase can set it, and with Inherits,
        /// so every child element of the page sees the same value.
        /// </summary>
        private static readonly DependencyPropertyKey ActiveItemsPropertyKey = DependencyProperty.RegisterAttachedReadOnly("ActiveItems",
            typeof(IEnumerable<ContextItem>), typeof(PageBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty ActiveItemsProperty = ActiveItemsPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ActiveItemPropertyKey = DependencyProperty.RegisterAttachedReadOnly("ActiveItem",
            typeof(ContextItem), typeof(PageBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty ActiveItemProperty = ActiveItemPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ActiveItemsSetTypeKey = DependencyProperty.RegisterAttachedReadOnly("ActiveItemsSetType",
            typeof(ActiveItemsSetTypeEnum), typeof(PageBase), new FrameworkPropertyMetadata(ActiveItemsSetTypeEnum.None, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty ActiveItemsSetTypeProperty = ActiveItemsSetTypeKey.DependencyProperty;

        /// <summary>
        /// Examples: one Narrative gives ActiveItem = that Narrative, ActiveItems =
        /// singleItem.AsEnumerable() and SingleType. Two Narratives give ActiveItem = null and
        /// SingleType. A Narrative plus a Category gives MultipleTypes. Null, an empty collection
        /// or any other object clears all three properties.
        /// </summary>
        protected void SetActiveItems(object value)
        {
            if (value is ContextItem singleItem)
            {
                SetValue(ActiveItemPropertyKey, singleItem);
                SetValue(ActiveItemsPropertyKey, singleItem.AsEnumerable());
                SetValue(ActiveItemsSetTypeKey, ActiveItemsSetTypeEnum.SingleType);
            }
            else if (value is IEnumerable<ContextItem> collection && collection.Count() > 0)
            {
                SetValue(ActiveItemPropertyKey, collection.Count() == 1 ? collection.First() : null); //We could in fact set this to the last element in the collection, but NOT the first!
                SetValue(ActiveItemsPropertyKey, collection);
                // Items are compared by exact runtime type, so a subclass and its base class count
                // as two different types.
                SetValue(ActiveItemsSetTypeKey,
                    collection.Select(contextItem => contextItem.GetType()).Distinct().ToList().Count == 1 ?
                    ActiveItemsSetTypeEnum.SingleType : ActiveItemsSetTypeEnum.MultipleTypes);
            }
            else
            {
                SetValue(ActiveItemPropertyKey, null);
                SetValue(ActiveItemsPropertyKey, null);
                SetValue(ActiveItemsSetTypeKey, ActiveItemsSetTypeEnum.None);
            }
        }
        public static IEnumerable<ContextItem> GetActiveItems(DependencyObject d) => (IEnumerable<ContextItem>)d.GetValue(ActiveItemsProperty);
        public IEnumerable<ContextItem> ActiveItems => GetActiveItems(this);

        public static ContextItem GetActiveItem(DependencyObject d) => (ContextItem)d.GetValue(ActiveItemProperty);
        public ContextItem ActiveItem => GetActiveItem(this);
        public ActiveItemsSetTypeEnum ActiveItemsSetType => (ActiveItemsSetTypeEnum)GetValue(ActiveItemsSetTypeProperty);

        private ContextEditorWindow? _owningWindow = null;

        static PageBase()
        {
            // Makes white the default background of every PageBase; a local value or a style can
            // still replace it.
            Panel.BackgroundProperty.OverrideMetadata(typeof(PageBase), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White)));
        }

        public PageBase(Context pageContext)
        {
            DataContext = pageContext;
            PageContext = pageContext;

            Loaded += PageBase_Loaded;
            Unloaded += PageBase_Unloaded;
        }

        private void PageBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The page must be hosted in a ContextEditorWindow, because the cast fails for any
            // other window type.
            _owningWindow = (ContextEditorWindow)Window.GetWindow(this);
            _owningWindow!.Closing += OnOwningWindowClosing;

            OnLoaded();
        }

        private void PageBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded and Unloaded can fire more than once. Pairing the subscribe and unsubscribe
            // calls keeps the page from holding more than one Closing handler, and stops a removed
            // page from being asked to approve a closing.
            if (_owningWindow != null) { _owningWindow.Closing -= OnOwningWindowClosing; }
            _owningWindow = null;

            OnUnloaded();           
        }

        protected virtual void OnLoaded() { }

        protected virtual void OnUnloaded() { }

        /// <summary>
        /// PreClose runs only when the closing goes ahead. If the page can't close, it sets Cancel
        /// and returns, which stops the whole window from closing.
        /// </summary>
        protected virtual void OnOwningWindowClosing(object sender, CancelEventArgs e)
        {
            if (!CanClose()) 
            { 
                e.Cancel = true; 
                return; 
            }

            PreClose();
        }
        public virtual void ResetLayout() { }

        [DebuggerHidden]
        public ContextEditorWindow OwningWindow => _owningWindow ?? throw new PropertyNotInitializedException(nameof(OwningWindow));

        #region PageContext
        private static readonly DependencyPropertyKey PageContextPropertyKey = DependencyProperty.RegisterAttachedReadOnly("PageContext",
            typeof(object), typeof(PageBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty PageContextProperty = PageContextPropertyKey.DependencyProperty;

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Context? GetPageContext(FrameworkElement frameworkElement)
        {
            // Returns null when no value has been inherited or when the value is not a Context.
            return frameworkElement.GetValue(PageContextProperty) as Context;
        }

        private static void SetPageContext(FrameworkElement frameworkElement, Context context) => frameworkElement.SetValue(PageContextPropertyKey, context);

        /// <summary>
        /// A property with a private setter, so that only PageBase sets PageContextProperty. DataContext is NOT the same as PageContext. 
        /// The DataContext is that of the FrameworkElement (MenuPage, EditorPage etc.). PageContext is inherited by each of the children of those FrameworkElements. 
        /// PageBase sets PageContext = DataContext in its c'tor.
        /// </summary>
        public Context PageContext
        {
            get => GetPageContext(this); 
            private set => SetPageContext(this, value);
        }
        #endregion

        /// <summary>
        /// Executes the ClosePage routed command with this page as its target.
        /// </summary>
        public void ClosePage() => Commands.ClosePage.Execute(null, this);

        /// <summary>
        /// A clean page can always close. A dirty page can close only if SaveChanges returns true.
        /// With the base defaults, IsDirty is false, so the result is true.
        /// </summary>
        public bool CanClose()
        {
            if (!IsDirty) return true;

            return SaveChanges();
        }
        protected virtual void PreClose() { }

        public virtual bool IsDirty => false;
        public virtual bool SaveChanges() => true;
        public virtual void DiscardChanges() { }

        /// <summary>
        /// The base handlers throw NotSupportedException. Every editor built by GetEditorForItem is
        /// bound to them, so a page that calls GetEditorForItem must override both. Otherwise WPF's
        /// CanExecute query throws.
        /// </summary>
        protected virtual void MoveTo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            throw new System.NotSupportedException(nameof(MoveTo_CanExecute));
        }

        protected virtual void MoveTo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            throw new System.NotSupportedException(nameof(MoveTo_Executed));
        }

        /// <summary>
        /// values needs at least two elements: index 0 is the item and index 1 is the selection.
        /// The item is checked first, so a Category at index 0 gets a CategoryEditor even when
        /// index 1 holds a collection. A non-editable item with a collection selection gives the
        /// "Multiple Items Selected" notice. Anything else gives "Nothing Selected".
        /// </summary>
        protected object GetEditorForItem(object[] values)
        {
            var item = values[0];
            var selectedItems = values[1];

            FrameworkElement editor;
            if (item is Category category)
            {
                editor = new CategoryEditor(category);
            }
            else if (item is Narrative narrative)
            {
                editor = new NarrativeEditor(narrative);
            }
            else if (selectedItems is IEnumerable<ContextItem>)
            {
                editor = new InfoOnlyEditor("Multiple Items Selected",
                    "You have multiple items selected. The editor will reappear when only one item is selected.");
            }
            else
            {
                editor = new InfoOnlyEditor("Nothing Selected",
                    "You don't have anything selected. The editor will reappear when you re-select an item.");
            }

            // Each new editor gets one binding per command in Commands.MoveToCommands, and each
            // binding is routed to this page's MoveTo handlers.
            Commands.MoveToCommands.ForEach(c => editor.CommandBindings.Add(new CommandBinding(c, MoveTo_Executed, MoveTo_CanExecute)));
            return editor;
        }
    }
}
