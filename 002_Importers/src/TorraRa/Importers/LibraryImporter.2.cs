/*
 * Defines the base that every importer derives from: a name, a description, and the window and
 * library-opening callback handed to it at Start.
 */
using System.Windows;

using TorraRa.Model;

namespace TorraRa.Importers;
public abstract class LibraryImporter
{
	public abstract string Name { get; }
	public abstract string Description { get; }

	public Window OwningWindow { get; private set; } = null!;
	public Action<Library> OpenLibrary { get; private set; } = null!;

	/// <summary>
	/// Overrides should call this base method so that both properties are set.
	/// </summary>
	public virtual void Start (Window owningWindow, Action<Library> openLibrary) {
		OwningWindow = owningWindow;
		OpenLibrary = openLibrary;
	}
}
