using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Scopes;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Extensions;
using BriroZo.Wpf.Layout;
using BriroZo.Wpf.Resources;
using BriroZo.Wpf.Windows;
using TorraRa.Model;
using TorraRa.Wpf.Dialogs;

namespace TorraRa.Wpf.Windows;

/// <summary>
/// Interaction logic for ContextEditorWindow.xaml
/// </summary>
public partial class ContextEditorWindow : MainWindow, ISupportsDimming, ISupportsSave
{
    // MARK: - Class properties

    /// <summary>
    /// A collection of all the ContextEditorWindow windows currently open
    /// </summary>
    public static readonly HashSet<ContextEditorWindow> ExistingWindows = [];

    // MARK: - Properties

    /// <summary>
    /// The context being edited in this window.
    /// </summary>
    public Context Context {
        get;
    }

    // MARK: - Properties

    public static readonly DependencyProperty ModalContentProperty = DependencyProperty.Register(
        nameof(ModalContent),
        typeof(object),
        typeof(ContextEditorWindow),
        // The overlay is shown while modal content is set (the editors set and restore it).
        new FrameworkPropertyMetadata(null, (d, e) => ((ContextEditorWindow)d).ModalContentArea.Visibility = e.NewValue != null ? Visibility.Visible : Visibility.Collapsed));

    #region ModalScope

    public class ModalScope : ScopeBase<ModalScope>
    {
        public ModalScope(ContextEditorWindow mainWindow) : base(false)
        {
            MainWindow = mainWindow;
            // Called only after MainWindow is assigned, because OnScopeEntered and OnScopeExited
            // read it.
            OnScopeInitialized();
        }

        public ContextEditorWindow MainWindow {
            get;
        }

        protected override void OnScopeEntered()
        {
            MainWindow.ModalContentArea.Visibility = Visibility.Visible;
        }

        protected override void OnScopeExited()
        {
            // The area is hidden only when no modal content remains, so leaving a scope while
            // ModalContent is still set keeps it shown.
            MainWindow.ModalContentArea.Visibility = MainWindow.ModalContent != null
                                                         ? Visibility.Visible
                                                         : Visibility.Collapsed;
        }
    }

    #endregion

    private void InitializeCommands()
    {
        CommandBindings.Add(Commands.ClosePage,
                            ClosePage_Executed,
                            ClosePage_CanExecute)
                       .Add(NavigationCommands.BrowseHome,
                            Home_Executed);
    }

    private void ClosePage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // The bottom page can never be closed, because at least two pages must be stacked. Closing
        // is also blocked while the frontmost page has unsaved changes.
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
        StartWindow.Shared.BringToFront();
    }

    public static ContextEditorWindow Display(Context context, bool isNew, params object[] initialContentStack)
    {
        return Display(context, isNew, null, initialContentStack);
    }

    public static ContextEditorWindow Display(Context context, bool isNew, System.Windows.Media.Brush? accentColorBrush, params object[] initialContentStack)
    {
        // Matching is by reference, so only the same Context object reuses its window. An equal
        // but distinct object gets a new one.
        var existingWindow = ExistingWindows.FirstOrDefault(w => ReferenceEquals(w.Context, context));
        if (existingWindow is not null) {
            // It's open, just switch to it.
            existingWindow.BringToFront();
            return existingWindow;
        }
        // Only a new Report gets the info dialog, and it is shown before its editor window is
        // created.
        if (isNew && context is not Library) {
            // If this is a report, make sure they edit info on it
            if (context is Report report) {
                ReportInfoDialog.Show(StartWindow.Shared, report, ReportInfoDialog.Tab.GeneralInfo);
            }
        }
        var contextEditor = new ContextEditorWindow(context, isNew, initialContentStack);
        // Set the accent color of the new editor to that of the caller
        if (accentColorBrush is not null) {
            // Set before Show, so the window first renders with the caller's accent.
            contextEditor.Resources[Brushes.AccentColorBrushKey] = accentColorBrush;
        }
        contextEditor.Show();
        return contextEditor;
    }

    public ContextEditorWindow(Context context, bool isNew, params object[] initialContentStack)
    {
        // Added first, so the window counts as open from construction until OnClosed removes it.
        ExistingWindows.Add(this);
        Context = context;

        // Window state is keyed by the context name and re-keyed on rename, so the saved state
        // follows the new name.
        WindowStateManager.SetWindowStateKey(this, Context.Name);
        Context.PropertyChanged += (_, e) => {
            if (e.PropertyName == nameof(Context.Name)) {
                WindowStateManager.SetWindowStateKey(this, Context.Name);
            }
        };
        InitializeComponent();
        InitializeCommands();
        // The title follows the context's name, e.g. "Report1 - " and the product name.
        SetBinding(TitleProperty, new System.Windows.Data.Binding($"{nameof(Context)}.{nameof(Context.Name)}") { Source = this, Converter = new BriroZo.Wpf.Converters.InlineConverter { Convert = TitleConverter } });
        // This must come after InitializeComponent, which creates MainContentLayerPanel.
        PushContent(initialContentStack);
    }

    // MARK: - Layering

    public void PushContent(params object[] contentStack)
    {
        foreach (var content in contentStack) {
            // Content that is not a FrameworkElement is wrapped in a ContentPresenter. Items are
            // pushed in array order.
            var element = content as FrameworkElement ?? new ContentPresenter {
                                                                                  Content = content
                                                                              };
            MainContentLayerPanel.Push(element);
        }
    }

    public void PopContent(int popCount = 1)
    {
        MainContentLayerPanel.Pop(popCount);
    }

    public bool CanPopContent()
    {
        // A single page is not poppable, and neither is an empty panel.
        return MainContentLayerPanel.Children.Count > 1;
    }

    /// <returns>
    /// The frontmost visible child, or null if there are none.
    /// </returns>
    public UIElement? CurrentContent => MainContentLayerPanel.FrontmostVisibleChild;

    // MARK: - ModalContent

    public object? ModalContent {
        get => GetValue(ModalContentProperty);
        set => SetValue(ModalContentProperty, value);
    }

    // MARK: - Layout scale slider

    private void LayoutScaleSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Handle double-click on Slider thumb to reset to 100%
        if ((e.OriginalSource as DependencyObject)?.FindAncestorOfType<Thumb>(false, sender) is not null) {
            // Only a double-click on the thumb resets the scale to 1.0. Double-clicks on the track
            // are ignored.
            LayoutManager.LayoutScale = 1.0;
        }
    }

    // MARK: - MainWindow

    protected override void OnClosed(EventArgs e)
    {
        // Removed before the count check so that this window is not counted.
        ExistingWindows.Remove(this);
        // If no other dynamic windows are open, give focus to StartWindow,
        // since otherwise TorraRa won't highlight anything in the Dock
        if (ExistingWindows.Count == 0) {
            StartWindow.Shared.BringToFront();
        }
        base.OnClosed(e);
    }

    #region ISupportsDimming implementation

    public bool IsDimmed {
        get => DimmingMask.Visibility == Visibility.Visible;
        set => DimmingMask.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    }

    #endregion

    #region ISupportsSave implementation

    /// <summary>
    /// Content without a dirty check counts as clean.
    /// </summary>
    public bool IsFrontmostChildDirty =>
        MainContentLayerPanel.FrontmostElement is ISupportsIsDirtyCheck supportsDirtyCheck
            ? supportsDirtyCheck.IsDirty
            : false;

    public void Save()
    {
        // Only children implementing ISupportsSave are saved. For those that also track dirtiness,
        // SaveChanges runs before Save.
        MainContentLayerPanel.Children
                             .OfType<ISupportsSave>()
                             .ForEach(supportsSave => {
                                          if (supportsSave is ISupportsIsDirtyCheck supportsIsDirtyCheck) {
                                              supportsIsDirtyCheck.SaveChanges();
                                          }
                                          supportsSave.Save();
                                      });
    }

    #endregion

    // MARK: - Converters

    /// <summary>
    /// Converter to change editor window title from "&lt;Filename>" to "&lt;Filename> - TorraRa"
    /// </summary>
    public object TitleConverter(object value)
    {
        // For example, a value of "Report1" becomes "Report1 - " followed by
        // ApplicationInfo.ProductName.
        return $"{value} - {ApplicationInfo.ProductName}";
    }
}
