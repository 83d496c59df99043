/*
 * Lets a WPF element accept dropped files and passes each handler the files whose extensions it
 * registered. The constructor turns on dropping, collects every handler's extensions into one
 * case-insensitive set, and subscribes to DragEnter, DragOver and Drop. DragEnter keeps the
 * dragged paths that are existing files with a supported extension and caches them. DragOver
 * reuses that cache to show Copy or None. Drop uses the cache and calls each handler with its own
 * matching subset.
 */
using System.IO;
using System.Windows;

namespace BriroZo.Wpf.DragDrop;

public sealed record DragDropManager
{
    private UIElement DropTarget { get; }

    private Handler[] Handlers { get; }

    private HashSet<string> SupportedExtensions { get; }

    private List<FileInfo>? CurrentlyDraggedFiles;

    public DragDropManager(UIElement dropTarget, Handler[] handlers)
    {
        DropTarget = dropTarget;
        Handlers = handlers;

        DropTarget.AllowDrop = true;

        SupportedExtensions = new HashSet<string>(
            handlers.SelectMany(handler => handler.FilePatterns),
            StringComparer.OrdinalIgnoreCase);
        dropTarget.DragEnter += DragEnter;
        dropTarget.DragOver += DragOver;
        dropTarget.Drop += Drop;
    }

    private List<FileInfo> GetDraggedFiles(DragEventArgs e)
    {
        if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return [];

        var files = (string[])e.Data.GetData(DataFormats.FileDrop);

        var draggedFileInfos = files
            .Select(path => new FileInfo(path))
            .Where(fileInfo => fileInfo.Exists && SupportedExtensions.Contains(fileInfo.Extension))
            .ToList();

        return draggedFileInfos;
    }

    public void DragEnter(object sender, DragEventArgs e)
    {
        e.Handled = true;

        CurrentlyDraggedFiles = GetDraggedFiles(e);
        e.Effects = CurrentlyDraggedFiles?.Any() == true ? DragDropEffects.Copy : DragDropEffects.None;
    }

    public void DragOver(object sender, DragEventArgs e)
    {
        e.Handled = true;

        // DragOver does not reread the drag data; it depends on the list DragEnter stored.
        e.Effects = CurrentlyDraggedFiles?.Any() == true ? DragDropEffects.Copy : DragDropEffects.None;
    }

    public void Drop(object sender, DragEventArgs e)
    {
        e.Handled = true;

        if (CurrentlyDraggedFiles?.NullIfEmpty() is not { } draggedFileInfos) return;

        // The cache is cleared before any handler runs, so a later Drop without a new DragEnter
        // does nothing.
        CurrentlyDraggedFiles = null;
        foreach (var fileDropHandler in Handlers)
        {
            // A file that matches several handlers is given to each of them, and a handler with no
            // matching files is skipped.
            if (draggedFileInfos
                .Where(fileInfo => fileDropHandler.FilePatterns.Contains(fileInfo.Extension))
                .ToList()
                .NullIfEmpty() is not { } filteredFileInfos)
                continue;

            fileDropHandler.DropHandler(filteredFileInfos);
        }
    }

    public sealed record Handler
    {
        public HashSet<string> FilePatterns { get; }

        public Action<List<FileInfo>> DropHandler { get; }

        public Handler(string filePattern, Action<List<FileInfo>> handler)
            : this([filePattern], handler)
        {
        }

        public Handler(IEnumerable<string> filePatterns, Action<List<FileInfo>> dropHandler)
        {
            // Patterns are compared with FileInfo.Extension, which includes the leading dot,
            // ignoring case.
            FilePatterns = filePatterns
                .Select(filePattern => filePattern.EnsurePrefix(".", StringComparison.Ordinal))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
            DropHandler = dropHandler;
        }
    }

    private record ActiveHandlerInfo(Handler Handler, FileInfo[] DraggedFileInfos);
}
