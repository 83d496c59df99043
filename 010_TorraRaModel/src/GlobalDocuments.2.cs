/*
 * Persists one shared document collection in the Documents.settings file.
 */
using BriroZo.Core.Settings;

namespace TorraRa.Model;

public sealed class GlobalDocuments : JsonPersistedFile<GlobalDocuments>
{
    public DocumentCollection Items { get; } = new(null);
    
    public GlobalDocuments() : base("Documents.settings")
    {
    }
}
