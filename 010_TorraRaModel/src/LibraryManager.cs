using Newtonsoft.Json;

namespace TorraRa.Model;

public sealed class LibraryManager : ContextManager<Library, LibraryManager>
{
    /// <summary>
    /// The name is validated before anything is copied or saved. Type fields and notes are always
    /// overwritten on the clone, even with null. A report source is copied through the members it
    /// shares with a library (categories, narrative types, estimate, documents, print settings).
    /// </summary>
    public Library CreateLibrary(string libraryName, Context? sourceContext = null, string? libraryItemType = null, string? reportItemType = null, string? notes = null)
    {
        ValidateProposedName(libraryName);

        var library = sourceContext switch
        {
            null => new Library(),
            Library sourceLibrary => sourceLibrary.Clone(),
            _ => JsonConvert.DeserializeObject<Library>(JsonConvert.SerializeObject(sourceContext))!
        };
        library.Name = libraryName;
        library.LibraryTemplateType = libraryItemType;
        library.ReportItemType = reportItemType;
        library.Notes = notes;
        Save(library);
        return library;
    }
}
