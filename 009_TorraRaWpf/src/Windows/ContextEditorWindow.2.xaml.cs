/*
 * Hosts a library or report editor as a stack of layered content in its own window. Display keeps
 * one window per context by searching the static ExistingWindows set, which each window joins in
 * its constructor and leaves in OnClosed. The start window is brought forward once the last window
 * closes. The close command pops the top page only when a page lies beneath it and the front
 * element is not dirty. ModalScope toggles the modal area and IsDimmed drives the dimming mask.
 */
using BriroZo.Wpf;
using TorraRa.Wpf.Pages;
using BriroZo.Core;
using BriroZo.Core.Scopes;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using TorraRa.Model;
using TorraRa.Wpf.Editors;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static TorraRa.Wpf.Windows.StartWindow;
using BriroZo.Core.Interfaces;

namespace TorraRa.Wpf.Windows
{
    public partial class ContextEditorWindow
    {
        #region Commands

        private void InitializeCommands()
        {
            CommandBindings
                .Add(Commands.ClosePage,
                    ClosePage_Executed,
                    ClosePage_CanExecute)

                .Add(NavigationCommands.BrowseHome,
                    Home_Executed
                    );
        }

        private void ClosePage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Closing needs at least two layers, so the base page is never popped. Closing is also
            // blocked while the front element reports unsaved changes.
            e.CanExecute = CanPopContent() && !IsFrontmostChildDirty;
        }

        private void ClosePage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            PopContent();
        }

        private void Home_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // Home only raises the start window; this editor stays open.
            StartWindow.Shared.BringToFront();
        }

        #endregion
    }


    public partial class ContextEditorWindow : MainWindow, ISupportsDimming, ISupportsSave
    {
        #region Display()

        public static ContextEditorWindow Display(Context context, bool isNew, params object[] initialContentStack)
            => Display(context, isNew, null, initialContentStack);

        public static ContextEditorWindow Display(Context context, bool isNew, System.Windows.Media.Brush accentColorBrush, params object[] initialContentStack)
        {
            // Windows are matched on their context with ==. Opening the same library twice
            // therefore returns the first window and ignores isNew, the brush and the new content.
            var existingWindow = ExistingWindows.FirstOrDefault(w => w.Context == context);
            if (existingWindow != null)
            {
                existingWindow.BringToFront();
                return existingWindow;
            }
            else
            {
                switch (context)
                {
                    // A new report gets its general info editor, owned by the start window, before
                    // its editor window is built. Libraries and reopened reports skip this step.
                    case Report report when isNew:
                        GeneralInfoEditor.Show(StartWindow.Shared, report.GeneralInfo);
                        break;
                }
                var window = new ContextEditorWindow(context, isNew, initialContentStack);
                // The brush goes into this window's own resources, so lookups from this window
                // find it before any application-level brush under that key.
                if (accentColorBrush != null)
                    window.Resources[BriroZo.Wpf.Resources.Brushes.AccentColorBrushKey] = accentColorBrush;

                window.Show();
                return window;
            }
        }

        #endregion
        #region CTOR

        public static readonly HashSet<ContextEditorWindow> ExistingWindows = new();

        public ContextEditorWindow(Context context, bool isNew, params object[] initialContentStack)
            : base()
        {
            // Registering here means a window built directly, rather than through Display, is
            // still found by later Display calls and removed in OnClosed.
            ExistingWindows.Add(this);
            Context = context;
            WindowStateManager.SetWindowStateKey(this, Context.Name);
            // Keeps the saved window-state key in step with the context name, so a rename that
            // sets Context.Name also switches the key.
            Context.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Context.Name))
                    WindowStateManager.SetWindowStateKey(this, Context.Name);
            };

            // The XAML parts, including MainContentLayerPanel, must exist before commands are
            // bound and content is pushed.
            InitializeComponent();
            InitializeCommands();
            PushContent(initialContentStack);
        }

        // Context is Report or Library
        public Context Context { get; }

        #endregion
        #region Page Management

        public void PushContent(params object[] contentStack)
        {
            foreach (var content in contentStack)
            {
                // Items are pushed in array order, so the last argument is pushed last. Anything
                // that is not a FrameworkElement is wrapped in a ContentPresenter.
                var element = content as FrameworkElement ?? new ContentPresenter() { Content = content };
                MainContentLayerPanel.Push(element);
            }
        }

        public void PopContent(int popCount = 1)
            => MainContentLayerPanel.Pop(popCount);

        public bool CanPopContent()
            => MainContentLayerPanel.Children.Count > 1;

        public UIElement CurrentContent => MainContentLayerPanel.FrontmostVisibleChild;

        #endregion
        #region ModalContent

        // Modal Content Implementation
        public object ModalContent
        {
            get => GetValue(ModalContentProperty);
            set => SetValue(ModalContentProperty, value);
        }

        // Using a DependencyProperty as the backing store for ModalContent.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ModalContentProperty = DependencyProperty.Register("ModalContent", typeof(object), typeof(ContextEditorWindow), new FrameworkPropertyMetadata());

        public class ModalScope : ScopeBase<ModalScope>
        {
            /// <summary>
            /// The base class is told not to initialize yet, so that MainWindow is set before
            /// OnScopeInitialized runs.
            /// </summary>
            public ModalScope(ContextEditorWindow mainWindow) : base(initializeNow: false)
            {
                MainWindow = mainWindow;
                OnScopeInitialized();
            }

            public ContextEditorWindow MainWindow { get; }

            protected override void OnScopeEntered()
            {
                MainWindow.ModalContentArea.Visibility = Visibility.Visible;
            }

            protected override void OnScopeExited()
            {
                // On exit the area stays visible while ModalContent still holds something, and
                // collapses only when ModalContent is null.
                MainWindow.ModalContentArea.Visibility = (MainWindow.ModalContent != null) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion
        #region Layout

        private void LayoutScaleSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as DependencyObject;
            // Only a double-click whose source lies under a Thumb resets the global layout scale
            // to 1. That same value backs Settings.UserInterface_ScaleFactor.
            var thumb = originalSource?.FindAncestorOfType<Thumb>(false, sender);
            if (thumb != null)
                BriroZo.Wpf.Layout.LayoutManager.LayoutScale = 1;
        }
        #endregion
        #region CloseWindow

        protected override void OnClosed(System.EventArgs e)
        {
            ExistingWindows.Remove(this);
            // When the last editor window closes, the start window is brought forward.
            if (ExistingWindows.Count == 0)
            {
                StartWindow.Shared.BringToFront();
            }
            base.OnClosed(e);
        }

        #endregion
        #region ISupportsDimming

        public bool IsDimmed
        {
            get => DimmingMask.Visibility == Visibility.Visible;
            set => DimmingMask.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
        #region ISupportsSave
        public bool IsFrontmostChildDirty => (MainContentLayerPanel.FrontmostElement as ISupportsIsDirtyCheck)?.IsDirty ?? false;
        /// <summary>
        /// Every layer that supports saving is saved, not only the frontmost one.
        /// </summary>
        public void Save() => MainContentLayerPanel.Children.OfType<ISupportsSave>().ForEach(supportsSave => supportsSave.Save());

        #endregion
        #region WPF Title Binding Convertor

        /// <summary>
        /// For example, a value of Budget yields "Budget - " followed by the product name.
        /// </summary>
        public object TitleConverter(object value) => $"{value} - {ApplicationInfo.ProductName}";


        #endregion
    }
}
