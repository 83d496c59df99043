/*
 * Persists a document collection as a JSON settings file named Documents.settings.
 */
using BriroZo.Core.Settings;

namespace TorraRa.Model;

public sealed class GlobalDocuments : JsonPersistedFile<GlobalDocuments>
{
    public DocumentCollection Items { get; } = new( null );

    public GlobalDocuments()
        : base( "Documents.settings", false )
    {
    }
}
