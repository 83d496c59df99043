/*
 * Runs the single start window of the application, which lists the visible start pages in
 * MainListBox and reopens the page the user last selected. The window also accepts dropped library
 * and report files. Each file is copied into the matching default folder and the folder is
 * refreshed, then the new item's name is made unique and the user is offered to open it. Closing
 * the window only hides it while any context editor window is still open. A mask can be shown over
 * the window to dim it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.DragDrop;
using BriroZo.Wpf.Layout;
using BriroZo.Wpf.MarkupExtensions;
using BriroZo.Wpf.Windows;
using BriroZo.Wpf.VectorMasks;

using TorraRa.Core.Licensing;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Editors;
using TorraRa.Wpf.StartPages;

using Library = TorraRa.Model.Library;

namespace TorraRa.Wpf.Windows;

public partial class StartWindow : ISupportsDimming
{
    /// <summary>
    /// Created eagerly when the type is first used. The constructor is private, so this is the only
    /// instance.
    /// </summary>
    public static StartWindow Shared { get; } = new StartWindow();

    private StartWindow()
    {
        WindowStateManager.SetWindowStateKey(this, "StartWindow");

        this.RemoveWindowButtons(WindowButtons.Maximize | WindowButtons.Minimize);
        InitializeComponent();
        
        // This must run after InitializeComponent, because it fills and selects items in
        // MainListBox.
        InitializeStartItems();
        
        LicensingButton.DataContext = LicensingManager.Shared;

        // Maps each file extension to its handler. The manager is kept in a property so that a
        // reference to it lasts as long as the window.
        FileDropManager = new(this, [
            new(Context<Library>.FileTypeDetails.Extension, HandleDroppedLibraries),
            new(Context<Report>.FileTypeDetails.Extension, HandleDroppedReports)
        ]);
    }
    
    private void InitializeStartItems()
    {
        // This is a deferred query filtered on IsVisible. With the flags as set, seven pages are
        // listed: Reports, Libraries, Documents, Company Info, Inspectors, Tools and Licensing.
        var items = new[]
        {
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
        }.Where(si => si.IsVisible);

        var lastStartItemTitle = Settings.Current.LastSelectedStartItemTitle;
        // The saved title is matched without regard to case. A title that belongs to a hidden
        // page, such as "Settings", finds nothing, so the selection falls back to the first
        // visible item, Reports.
        var lastStartItem =
            (lastStartItemTitle != null)
                ? items.FirstOrDefault(si => si.Title.Equals(lastStartItemTitle, StringComparison.OrdinalIgnoreCase))
                : null;

        MainListBox.ItemsSource = items;
        // In demo mode the Licensing page is always selected, whatever choice was saved.
        SelectedStartItem = (LicensingManager.IsDemo)
            ? StartPages.Licensing
            : lastStartItem ?? items.First();
    }
    
    public record StartItem(string Title, Geometry IconGeometry, FrameworkElement Content, bool SuppressMargins = false, bool IsVisible = true);

    /// <summary>
    /// Returns null when nothing is selected or when the selection is not a StartItem.
    /// </summary>
    public StartItem? SelectedStartItem
    {
        get => MainListBox.SelectedItem as StartItem;
        set => MainListBox.SelectedItem = value;
    }

    [InUse("FileDropManager", "Used to hold a self-managing reference")]
    private DragDropManager FileDropManager { get; }

    /// <summary>
    /// Files are handled one at a time. Each handler catches its own exceptions, so one failing
    /// file does not stop the rest.
    /// </summary>
    private void HandleDroppedLibraries(List<FileInfo> droppedLibraryFiles)
        => droppedLibraryFiles.ForEach(HandleLibraryFile);

    private void HandleLibraryFile(FileInfo libraryFile)
    {
        try
        {
            // An existing library of the same file name is never overwritten; the import is refused.
            if (Library.DefaultFolder.GetFile(libraryFile.Name).Exists)
            {
                Focus();
                Prompts.Message("Library Exists", "There is already a library with the same filename.\r\n\r\nPlease delete the existing library and try again.");
                return;
            }
            // The file keeps its name in the default folder. Refresh must run before the lookup so
            // that the copied file appears among the proxies, and the proxy is then matched by
            // path.
            var newLibraryFile = libraryFile.CopyTo(Library.DefaultFolder.GetFile(libraryFile.Name).FullName);
            Library.Shared.Refresh();
            var newLibraryProxy = Library.Shared.Proxies.FirstOrDefault(p => p.ContextFile.PathsAreEqual(newLibraryFile));
            var newLibrary = newLibraryProxy?.Context;
            if (newLibrary is not null)
            {
                // The new proxy is left out, so its own name is not counted against it when
                // MakeUnique compares names.
                var existingLibraryNames = Library.Shared.Proxies.Where(p 
                                            => p != newLibraryProxy).Select(p => p.Name).ToList();
                newLibrary.Name = newLibrary.Name.MakeUnique(existingLibraryNames);
                Focus();
                // The proxy cannot be null here, because newLibrary was read from it.
                if (Prompts.YesNo("Library Imported", "The library was imported successfully.\r\n\r\nWould you like to open it now?"))
                    Globals.OpenLibrary(newLibraryProxy!, true);
            }
        }
        catch (Exception ex)
        {
            // If a later step throws after the copy has succeeded, the copied file stays in the
            // default folder.
            Prompts.Error("Error", $"Failed to open library file: {ex.Message}");
        }
    }

    private void HandleDroppedReports(List<FileInfo> droppedReportFiles)
        => droppedReportFiles.ForEach(HandleReportFile);

    private void HandleReportFile(FileInfo reportFile)
    {
        try
        {
            var newReportFile = Report.DefaultFolder.GetFile(reportFile.Name);
            if (newReportFile.Exists)
            {
                Focus();
                Prompts.Message("Report File Exists", "There is already a report with the same filename.\r\n\r\nPlease delete the existing report and try again.");
                return;
            }
            reportFile.CopyTo(newReportFile.FullName);
            Report.Shared.Refresh();
            // Unlike the library import, the report proxy is found by comparing file names without
            // regard to case, not by full path.
            var newReportProxy = Report.Shared.Proxies.FirstOrDefault(p => string.Equals(p.ContextFile.Name, reportFile.Name, StringComparison.OrdinalIgnoreCase));
            var newReport = newReportProxy?.Context;
            if (newReport is not null)
            {
                var existingReportNames = Report.Shared.Proxies.Where(p => p != newReportProxy).Select(p => p.Name).ToList();
                newReport.Name = newReport.Name.MakeUnique(existingReportNames);
                Focus();

                if (Prompts.YesNo("Report Imported", "The report was imported successfully.\r\n\r\nWould you like to open it now?"))
                    Globals.OpenReport(newReportProxy!, true);
            }
        }
        catch (Exception ex)
        {
            Prompts.Error("Error", $"Failed to open report file: {ex.Message}");
        }
    }

    /// <summary>
    /// If one or more editor windows are open, the close is cancelled and the window is hidden.
    /// With none open, it closes as usual. The base handler runs in both cases.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        if (ContextEditorWindow.ExistingWindows.Count > 0)
        {
            e.Cancel = true;
            Visibility = Visibility.Hidden;
        }

        base.OnClosing(e);
    }

    /// <summary>
    /// Reads as true only when the mask is Visible, so a Hidden mask counts as not dimmed. Setting
    /// it to false collapses the mask.
    /// </summary>
    public bool IsDimmed
    {
        get => DimmingMask.Visibility == Visibility.Visible;
        set => DimmingMask.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    }
}

public partial class StartWindow
{
    /// <summary>
    /// The private constructor blocks instances. Every page's content is built once, when the
    /// static fields are initialised, including the pages whose IsVisible is false.
    /// </summary>
    public class StartPages
    {
        private StartPages() { }
        internal static StartItem LatestNews = new("Latest News", GeometryMarkup<News>.Geometry, new NewsStartPage(), IsVisible:false);
        internal static StartItem Reports = new("Reports", GeometryMarkup<Checklist>.Geometry, new ReportsStartPage(), IsVisible:true);
        internal static StartItem Libraries = new("Libraries", GeometryMarkup<BriroZo.Wpf.VectorMasks.Library>.Geometry, new LibrariesStartPage(), IsVisible:true);
        internal static StartItem Documents = new("Documents", GeometryMarkup<BriroZo.Wpf.VectorMasks.Document>.Geometry, new DocumentsStartPage(), IsVisible:true);
        internal static StartItem CompanyInfo = new("Company Info", GeometryMarkup<BriroZo.Wpf.VectorMasks.Building.Commercial>.Geometry, new CompanyInfoEditor(), IsVisible:true);
        internal static StartItem Inspectors = new("Inspectors", GeometryMarkup<MagnifyingGlass>.Geometry, new InspectorList(), IsVisible:true);
        internal static StartItem Tools = new("Tools", GeometryMarkup<BriroZo.Wpf.VectorMasks.Tools>.Geometry, new ToolsStartPage(), IsVisible:true);
        internal static StartItem Settings = new("Settings", GeometryMarkup<Gears>.Geometry, new SettingsStartPage(), IsVisible:false);
        internal static StartItem Licensing = new("Licensing", GeometryMarkup<Padlock>.Geometry, new LicenseStartPage());
        internal static StartItem Support = new("Support", GeometryMarkup<Help>.Geometry, new SupportStartPage(), IsVisible:false);
    }
    
    /// <summary>
    /// Stores the title so that the next InitializeStartItems can restore this page. A cleared
    /// selection does not overwrite the stored title.
    /// </summary>
    private void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (MainListBox.SelectedItem is StartItem startItem)
            Settings.Current.LastSelectedStartItemTitle = startItem.Title;
    }

    private void LayoutScaleSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // The scale is reset to 1 only when the double-click came from inside the slider's Thumb,
        // found as an ancestor of the original source.
        if  ((e.OriginalSource as DependencyObject)?.FindAncestorOfType<System.Windows.Controls.Primitives.Thumb>(stopAt: sender) is not null)
            LayoutManager.LayoutScale = 1;
    }

    private void LicensingButton_Click(object sender, RoutedEventArgs e)
    {
        SelectedStartItem = StartPages.Licensing;
    }
}
