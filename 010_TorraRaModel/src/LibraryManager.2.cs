using BriroZo.Core;
using BriroZo.Core.Json;

namespace TorraRa.Model;

/// <summary>
/// Provides management functionality for creating, tracking, and persisting <see cref="Library"/>
/// instances.
/// </summary>
/// <remarks>The <see cref="LibraryManager"/> enables creation of new libraries, either as clones of existing
/// libraries or from defaults, and ensures that each library is assigned a unique name and tracked for future
/// operations. All libraries created through this manager are automatically registered and saved.</remarks>
public sealed class LibraryManager : ContextManager<Library, LibraryManager>
{
    /// <summary>
    /// Create a new library
    /// </summary>
    /// <param name="libraryName">The name of the new library.</param>
    /// <param name="sourceLibrary">The source library to be used in creation of the new library.  If <c>null</c> a <i>default</i> library will be used.</param>
    /// <param name="libraryItemType">The type of item the new library will contain templates for.</param>
    /// <param name="reportItemType">The default report item type for the library.</param>
    /// <param name="notes">Notes for the new library.</param>
    /// <returns>The newly constructed library.</returns>
    /// <exception cref="DuplicateItemException{Context}"></exception>
    /// <exception cref="ProposedNameException"></exception>
    public Library CreateLibrary(string libraryName, Library? sourceLibrary = null, string? libraryItemType = null, string? reportItemType = null, string? notes = null)
    {
        // Validation runs before cloning so a rejected name leaves no partially built library
        // behind.
        ValidateProposedName(libraryName);

        // A null source gives a fresh default library; otherwise the clone is changed so the
        // source library is left untouched.
        var library = sourceLibrary?.Clone() ?? new Library();
        library.Name = libraryName;
        // These assignments always overwrite cloned values, so passing null clears the item types
        // and notes copied from the source.
        library.LibraryTemplateType = libraryItemType;
        library.ReportItemType = reportItemType;
        library.Notes = notes;

        // Save the library to track it.
        Save(library);

        // The returned library has already been saved and is tracked by the manager.
        return library;
    }
}
