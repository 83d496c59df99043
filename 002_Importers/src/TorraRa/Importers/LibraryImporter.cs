using TorraRa.Model;

using System.Windows;

namespace TorraRa.Importers;

/// <summary>
/// Derived types need a public parameterless constructor, because ImportersManager creates them
/// through Activator.
/// </summary>
public abstract class LibraryImporter
{
    /// <summary>
    /// Gets the display name for the importer
    /// </summary>
    public abstract string Name { get; }

    /// <summary>
    /// Gets the description for the importer
    /// </summary>
    public abstract string Description { get; }

    public Window OwningWindow { get; private set; }

    public Action<Library>? OpenLibrary { get; private set; }

    /// <summary>
    /// Called when the user chooses to invoke this importer
    /// </summary>
    public virtual void Start(Window owningWindow, Action<Library>? openLibrary)
    {
        OwningWindow = owningWindow;
        OpenLibrary = openLibrary;
    }
}
