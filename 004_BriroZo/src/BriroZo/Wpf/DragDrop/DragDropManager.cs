/*
 * Turns a UI element into a drop target for files and routes dropped files to handlers by
 * extension. The constructor enables dropping, merges every handler's extensions into one set and
 * subscribes to the element's drag events. DragEnter caches the dragged paths that are existing
 * files with a known extension. DragOver reuses that cache to choose the cursor, and Drop gives
 * each handler the cached files matching its own extensions.
 */
using System.IO;
using System.Windows;

namespace BriroZo.Wpf.DragDrop;

public sealed record DragDropManager
{
	private readonly UIElement dropTarget;
	private readonly Handler[] handlers;
	
	private readonly HashSet<string> supportedExtensions;
	
	private List<FileInfo>? currentlyDraggedFiles;
	
	private UIElement DropTarget => this.dropTarget;
	private Handler[] Handlers => this.handlers;
	private HashSet<string> SupportedExtensions => this.supportedExtensions;
	
	private record ActiveHandlerInfo(Handler Handler, FileInfo[] DraggedFileInfos);
	
	public DragDropManager(UIElement dropTarget, Handler[] handlers)
	{
		this.dropTarget = dropTarget;
		this.handlers = handlers;
		this.DropTarget.AllowDrop = true;
		// The union of every handler's patterns, ignoring case, so ".TXT" and ".txt" are treated
		// as the same extension.
		this.supportedExtensions = new HashSet<string>(handlers.SelectMany(handler => handler.FilePatterns), StringComparer.OrdinalIgnoreCase);
		dropTarget.DragEnter += this.DragEnter;
		dropTarget.DragOver += this.DragOver;
		dropTarget.Drop += this.Drop;
	}
	
	private List<FileInfo> GetDraggedFiles(DragEventArgs e)
	{
		// Data without a file list, such as dragged text, yields an empty list and therefore no
		// copy effect.
		return e.Data.GetDataPresent(DataFormats.FileDrop) == false
			? []
			: ((string[]) e.Data.GetData(DataFormats.FileDrop))
				.Select(path => new FileInfo(path))
				.Where(fileInfo => fileInfo.Exists && this.SupportedExtensions.Contains(fileInfo.Extension))
				.ToList();
	}
	
	public void DragEnter(object sender, DragEventArgs e)
	{
		e.Handled = true;
		this.currentlyDraggedFiles = this.GetDraggedFiles(e);
		e.Effects = this.currentlyDraggedFiles?.Any() is true ? DragDropEffects.Copy : DragDropEffects.None;
	}
	
	public void DragOver(object sender, DragEventArgs e)
	{
		e.Handled = true;
		// The data is not read again here; the effect depends only on what DragEnter cached.
		e.Effects = this.currentlyDraggedFiles?.Any() is true ? DragDropEffects.Copy : DragDropEffects.None;
	}
	
	public void Drop(object sender, DragEventArgs e)
	{
		e.Handled = true;
		
		List<FileInfo>? draggedFileInfos = this.currentlyDraggedFiles?.NullIfEmpty();
		if (draggedFileInfos is null)
			return;
		
		// Clearing the cache means a second Drop without a new DragEnter returns at the check
		// above.
		this.currentlyDraggedFiles = null;
		
		// A file whose extension appears in several handlers is passed to each of them, in array
		// order.
		foreach (Handler fileDropHandler in this.Handlers)
		{
			List<FileInfo>? filteredFilesInfos = draggedFileInfos
				.Where(fileInfo => fileDropHandler.FilePatterns.Contains(fileInfo.Extension)).ToList()
				.NullIfEmpty();
			
			if (filteredFilesInfos is null)
				continue;
			
			fileDropHandler.DropHandler(filteredFilesInfos);
		}
	}
	
	public sealed record Handler
	{
		public Handler(string filePattern, Action<List<FileInfo>> handler)
			: this([filePattern], handler)
		{
		}
		
		public Handler(IEnumerable<string> filePatterns, Action<List<FileInfo>> dropHandler)
		{
			// Patterns are compared with FileInfo.Extension, which includes the leading dot
			// (".txt"), and the comparison ignores case.
			this.FilePatterns = filePatterns.Select(filePattern => filePattern.EnsurePrefix(".", StringComparison.Ordinal)).ToHashSet(StringComparer.OrdinalIgnoreCase);
			this.DropHandler = dropHandler;
		}
		
		public HashSet<string> FilePatterns { get; }
		public Action<List<FileInfo>> DropHandler { get; }
	}
}
