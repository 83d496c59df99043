namespace TorraRa.Model;

/// <summary>
/// The passphrase that library and report files are encrypted with, for tools that read and write
/// them apart from ContextManager (TorraRa.CLI). It is ContextManager's own constant.
/// </summary>
public static class Licensing
{
    public const string Passphrase = ContextManager<Library, LibraryManager>.Passphrase;
}
