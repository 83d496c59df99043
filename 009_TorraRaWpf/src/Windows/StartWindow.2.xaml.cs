/*
 * Builds the single start window: a list of start pages on the left, with the selected page's
 * content shown beside it. On construction it fills the list from the fixed StartPages entries,
 * hides the ones flagged invisible and restores the last page the user chose. It also sets up file
 * drops, so library and report files can be imported. Each import copies the file into the
 * matching default folder, refreshes the manager, gives the new item a unique name and offers to
 * open it. While editor windows are open, closing only hides the window.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows.Media;

using BriroZo.AppFramework.MarkupExtensions;
using BriroZo.AppFramework.Windows;
using BriroZo.Core.Interfaces;
using BriroZo.Windows;
using BriroZo.Wpf;
using BriroZo.Wpf.DragDrop;
using BriroZo.Wpf.Layout;
using BriroZo.Wpf.MarkupExtensions;
using BriroZo.Wpf.VectorMasks;
using BriroZo.Wpf.Windows;
using TorraRa.Core.Extensions;
using TorraRa.Core.Licensing;
using TorraRa.Core.Reports;
using TorraRa.Model;
using TorraRa.Wpf.StartPages;
using TorraRa.Wpf.ToolBases;

using InspectorList = TorraRa.Wpf.Controls.InspectorList;

namespace TorraRa.Wpf.Windows;

public partial class StartWindow : Window, ISupportsDimming
  {
    /// <summary>
    /// The constructor is private, so this is the only instance, and it is created once when the
    /// type initializes.
    /// </summary>
    public static StartWindow Shared { get; } = new();

    /// <summary>
    /// The private constructor keeps this class a container of static entries. Each entry's content
    /// control is built once and reused whenever its page is selected.
    /// </summary>
    public class StartPages
      {
        private StartPages() { }

        /// <summary>
        /// Hidden: InitializeStartItems filters out any entry with IsVisible false.
        /// </summary>
        internal static StartItem LatestNews = new
        (
            "Latest News",
            GeometryMarkup<News>.Geometry,
            new NewsStartPage(),
            SuppressMargins: false,
            IsVisible: false
        );

        internal static StartItem Reports = new
        (
            "Reports",
            GeometryMarkup<Checklist>.Geometry,
            new ReportsStartPage()
        );

        internal static StartItem Libraries = new
        (
            "Libraries",
            GeometryMarkup<BriroZo.Wpf.VectorMasks.Library>.Geometry,
            new LibrariesStartPage()
        );

        internal static StartItem Documents = new
        (
            "Documents",
            GeometryMarkup<BriroZo.Wpf.VectorMasks.Document>.Geometry,
            new DocumentsStartPage()
        );

        internal static StartItem CompanyInfo = new
        (
            "Company Info",
            GeometryMarkup<Building.Commercial>.Geometry,
            new Editors.CompanyInfoEditor()
        );

        internal static StartItem Inspectors = new
        (
            "Inspectors",
            GeometryMarkup<MagnifyingGlass>.Geometry,
            new InspectorList()
        );

        internal static StartItem Tools = new
        (
            "Tools",
            GeometryMarkup<BriroZo.Wpf.VectorMasks.Tools>.Geometry,
            new ToolsStartPage()
        );

        internal static StartItem Settings = new
        (
            "Settings",
            GeometryMarkup<Gears>.Geometry,
            new SettingsStartPage(),
            IsVisible: false
        );

        internal static StartItem Licensing = new
        (
            "Licensing",
            GeometryMarkup<Padlock>.Geometry,
            new LicenseStartPage()
        );

        internal static StartItem Support = new
        (
            "Support",
            GeometryMarkup<Help>.Geometry,
            new SupportStartPage(),
            IsVisible: false
        );
      }

    /// <summary>
    /// Content is the element shown for the page. Entries are visible by default and keep their
    /// margins unless told otherwise.
    /// </summary>
    public record StartItem
    (
        string Title,
        Geometry IconGeometry,
        FrameworkElement Content,
        bool SuppressMargins = false,
        bool IsVisible = true
    );

    /// <summary>
    /// The window state key is set before InitializeComponent, and the start items are filled only
    /// after it, because they need MainListBox.
    /// </summary>
    private StartWindow()
      {
        this.SetWindowStateKey(nameof(StartWindow));
        this.RemoveWindowButtons(WindowButtons.Maximize | WindowButtons.Minimize);
        InitializeComponent();
        InitializeStartItems();

        LicensingButton.DataContext = LicensingManager.Shared;

        // Library files use the main handler and report files an extra one, each chosen by its
        // file extension. Each handler gets the list of dropped files.
        FileDropManager = new
        (
         dropSite: this,
         handler: new
            (
                Context<Library>.FileTypeDetails.Extension,
                DroppedFiles => HandleDroppedLibraries(DroppedFiles)
            ),
         otherHandlers: [
            new
            (
                Context<Report>.FileTypeDetails.Extension,
                DroppedFiles => HandleDroppedReports(DroppedFiles)
            )
         ]
        );
      }

    /// <summary>
    /// The filter is a deferred query, so ItemsSource and the lookups below each run it again over
    /// the same static entries.
    /// </summary>
    private void InitializeStartItems()
      {
        var startItems =
            new[] {
                StartPages.LatestNews,
                StartPages.Reports,
                StartPages.Libraries,
                StartPages.Documents,
                StartPages.CompanyInfo,
                StartPages.Inspectors,
                StartPages.Tools,
                StartPages.Settings,
                StartPages.Licensing,
                StartPages.Support
            }
            .Where(si => si.IsVisible);

        var lastSelectedTitle = Settings.Current.LastSelectedStartItemTitle;

        // The title match ignores case. A saved title that belongs to a hidden or unknown page
        // gives null.
        StartItem? lastSelectedItem = lastSelectedTitle is not null
         ? startItems.FirstOrDefault(si => si.Title.Equals(lastSelectedTitle, StringComparison.OrdinalIgnoreCase))
         : null;

        MainListBox.ItemsSource = startItems;

        // In demo mode the Licensing page is always forced. Otherwise a missing match falls back
        // to the first visible entry. For example, a saved "Settings" (hidden) falls back to
        // Reports, since LatestNews is also hidden.
        SelectedStartItem
         = !LicensingManager.IsDemo
         ? (lastSelectedItem ?? startItems.First())
         : StartPages.Licensing;
      }

    /// <summary>
    /// The getter gives null when nothing is selected. Setting a value selects that entry in the
    /// list.
    /// </summary>
    public StartItem? SelectedStartItem
      {
        get => MainListBox.SelectedItem as StartItem;
        set => MainListBox.SelectedItem = value;
      }

    /// <summary>
    /// Nothing reads this property. It keeps the drop manager referenced for as long as the window
    /// lives.
    /// </summary>
    [InUse(nameof(FileDropManager), "Used to hold a self-managing reference")]
    private DragDropManager FileDropManager { get; }

    /// <summary>
    /// Each file is handled on its own; HandleLibraryFile catches its own errors, so a failed file
    /// does not stop the rest.
    /// </summary>
    private void HandleDroppedLibraries(List<FileInfo> droppedLibraryFiles) =>
        droppedLibraryFiles.ForEach(HandleLibraryFile);

    /// <summary>
    /// Refuses to overwrite a library with the same file name. Any exception, such as a failed
    /// copy, is shown as an error instead of being thrown.
    /// </summary>
    private void HandleLibraryFile(FileInfo libraryFile)
      {
        try
          {
            static bool libraryExists(FileInfo libraryFile) =>
                Context<Library>.FileTypeDetails.DefaultFolder
                    .GetFile(libraryFile.Name)
                        .Exists;

            if (libraryExists(libraryFile))
              {
                this.Focus();
                Prompts.Message
                (
                    "Library Exists",
                    "There is already a library with the same filename.\r\n\r\nPlease delete the existing library and try again."
                );
                return;
              }

            // CopyTo without overwrite throws if the target appeared after the check above; the
            // catch reports that.
            var newLibraryFile
             = libraryFile.CopyTo
             (
                Context<Library>.FileTypeDetails.DefaultFolder
                    .GetFile(libraryFile.Name)
                        .FullName
             );

            // The refresh must come before the lookup, or the new file would have no proxy yet.
            LibraryManager.Shared.Refresh();

            // The proxy is found by comparing its full path with the copied file. If none matches,
            // the import ends with no prompt.
            var newLibraryProxy =
                LibraryManager.Shared
                .Proxies
                .FirstOrDefault(p => p.ContextFile.PathsAreEqual(newLibraryFile));

            var newLibrary = newLibraryProxy?.Context;

            if (newLibrary is not null)
              {
                // The new proxy itself is excluded, or its own name would always count as a clash.
                var siblingNames =
                    LibraryManager.Shared
                        .Proxies
                            .Where(p => p != newLibraryProxy)
                            .Select(p => p.Name)
                            .ToList();

                // The name comparison ignores case using the current culture, and numbering starts
                // at one.
                newLibrary.Name =
                    newLibrary.Name
                        .MakeUnique
                        (
                            siblingNames,
                            StringComparison.CurrentCultureIgnoreCase,
                            StringExtensions.StartNumberingAt.One
                        );

                // Focus comes first so the prompt appears over this window.
                this.Focus();
                var YesOpen
                 = Prompts.YesNo
                 (
                    "Library Imported",
                    "The library was imported successfully.\r\n\r\nWould you like to open it now?"
                 );
                if (YesOpen)
                    Globals.OpenLibrary(newLibraryProxy, true);
              }
          }
        catch (Exception exc)
          {
            Prompts.Error
            (
                "Error",
                $"Failed to open library file: {exc.Message}"
            );
          }
      }

    private void HandleDroppedReports(List<FileInfo> droppedReportFiles) =>
        droppedReportFiles.ForEach(HandleReportFile);

    /// <summary>
    /// Same steps as HandleLibraryFile, but the existence check uses the target FileInfo directly.
    /// </summary>
    private void HandleReportFile(FileInfo reportFile)
      {
        try
          {
            var newReportFile =
                Context<Report>
                    .FileTypeDetails
                     .DefaultFolder
                     .GetFile(reportFile.Name);
            if (newReportFile.Exists)
              {
                this.Focus();
                Prompts.Message
                (
                    "Report File Exists",
                    "There is already a report with the same filename.\r\n\r\nPlease delete the existing report and try again."
                );
                return;
              }

            reportFile.CopyTo(newReportFile.FullName);

            ReportManager.Shared.Refresh();

            // Unlike libraries, the new proxy is found by file name alone, ignoring case, not by
            // full path.
            var newReportProxy =
                ReportManager.Shared
                .Proxies
                .FirstOrDefault(p => string.Equals(p.ContextFile.Name, reportFile.Name, StringComparison.OrdinalIgnoreCase));

            var newReport = newReportProxy?.Context;

            if (newReport is not null)
              {
                var siblingNames =
                    ReportManager.Shared
                        .Proxies
                            .Where(p => p != newReportProxy)
                            .Select(p => p.Name)
                            .ToList();

                newReport.Name =
                    newReport.Name
                        .MakeUnique
                        (
                            siblingNames,
                            StringComparison.CurrentCultureIgnoreCase,
                            StringExtensions.StartNumberingAt.One
                        );

                this.Focus();
                var YesOpen
                 = Prompts.YesNo
                 (
                    "Report Imported",
                    "The report was imported successfully.\r\n\r\nWould you like to open it now?"
                 );
                if (YesOpen)
                    Globals.OpenReport(newReportProxy, true);
              }
          }
        catch (Exception exc)
          {
            Prompts.Error
            (
                "Error",
                $"Failed to open report file: {exc.Message}"
            );
          }
      }

    /// <summary>
    /// While any editor window exists, closing is cancelled and the window is only hidden, so
    /// Shared can be shown again. Cancel is set before the base call, so the base Closing logic
    /// sees the cancelled state.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
      {
        if (ContextEditorWindow.ExistingWindows.Count > 0)
          {
            e.Cancel = true;
            Visibility = Visibility.Hidden;
          }

        base.OnClosing(e);
      }

    /// <summary>
    /// Dimming collapses the mask when false, so it takes no layout space. Only Visible counts as
    /// dimmed.
    /// </summary>
    public bool IsDimmed
      {
        get => DimmingMask.Visibility == Visibility.Visible;
        set => DimmingMask.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
      }

    /// <summary>
    /// Saves the chosen page title for the next start. A cleared selection saves nothing, so the
    /// last title stays.
    /// </summary>
    private void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
        if (MainListBox.SelectedItem is StartItem selectedStartItem)
            Settings.Current.LastSelectedStartItemTitle = selectedStartItem.Title;
      }

    /// <summary>
    /// Only a double-click that lands on the slider's thumb resets the scale. Double-clicks on the
    /// track are ignored.
    /// </summary>
    private void LayoutScaleSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
        if ((e.OriginalSource as DependencyObject)?.FindAncestorOfType<System.Windows.Controls.Primitives.Thumb>(sender: sender) is not null)
            LayoutManager.LayoutScale = 1;
      }

    /// <summary>
    /// Licensing is a visible entry, so this selection always finds it in the list.
    /// </summary>
    private void LicensingButton_Click(object sender, RoutedEventArgs e) =>
        SelectedStartItem = StartPages.Licensing;
  }
