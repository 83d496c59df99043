/*
 * Keeps a static registry of every constructed settings file so SaveAll can call Save on each;
 * constructors register themselves, including ones whose derived constructor later throws.
 */
namespace BriroZo.Core.Settings;

/// <summary>Application settings.</summary>
public abstract class PersistableFile
{
    private static List<PersistableFile> _allFiles;

    public abstract void Save();

    public static ReadOnlyCollection<PersistableFile> AllFiles { get; }

    static PersistableFile()
    {
        _allFiles = new List<PersistableFile>();
        AllFiles = _allFiles.AsReadOnly();
    }

    public static void SaveAll()
        => AllFiles.ForEach(@file => @file.Save());

    protected PersistableFile()
    {
        _allFiles.Add(this);
    }
}
