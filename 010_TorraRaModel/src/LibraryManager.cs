namespace TorraRa.Model;

public sealed class LibraryManager : ContextManager<Library, LibraryManager>
{
    /// <summary>
    /// The name is validated before anything is copied or saved. Type fields and notes are always
    /// overwritten on the clone, even with null.
    /// </summary>
    public Library CreateLibrary(string libraryName, Library? sourceLibrary = null, string? libraryItemType = null, string? reportItemType = null, string? notes = null)
    {
        ValidateProposedName(libraryName);

        var library = sourceLibrary?.Clone() ?? new Library();
        library.Name = libraryName;
        library.LibraryTemplateType = libraryItemType;
        library.ReportItemType = reportItemType;
        library.Notes = notes;
        Save(library);
        return library;
    }
}
