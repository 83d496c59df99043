/*
 * Represents a library folder as the root of the model tree: it has no parent and is its own
 * Library. Instances come only from TryGetFromFolder, which returns null unless IsLibraryFolder
 * accepts the folder. Appliances and narrative type names are built on first access and cached.
 */
using BriroZo.Core;
using BriroZo.Core.System.IO;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TorraRa.Importers.Fire.Model;
sealed class Library : ModelBase
{
    internal const string MasterLibraryName = "Master";
    internal const string AppliancesFolderName = "Appliance";
    /// <summary>
    /// Bool-returning form of the nullable overload; NotNullWhen(true) tells nullable analysis that
    /// library is set whenever the result is true.
    /// </summary>
    internal static bool TryGetFromFolder(DirectoryInfo folder, [NotNullWhen(true)] out Library? library) {
        library = Library.TryGetFromFolder(folder);
        return library != null;
    }
    internal static Library? TryGetFromFolder(DirectoryInfo folder) => folder.IsLibraryFolder() ? new(folder) : null;
    private Library(DirectoryInfo folder) : base(null) {
        Name = folder.Name;
        Folder = folder;
        // String == is ordinal and case-sensitive, so a folder named "master" is not the master
        // library.
        IsMaster = folder.Name == MasterLibraryName;
    }
    public string Name { get; }
    public DirectoryInfo Folder { get; }
    public bool IsMaster { get; }
    internal ApplianceCollection Appliances => lazyAppliances ??= new ApplianceCollection(this);
    /// <summary>
    /// Read from RType.lst once, on first access: a file with six lines yields its first four
    /// names, and a file with two lines yields two.
    /// </summary>
    internal List<string> NarrativeTypeNames => lazyNarrativeTypeNames ??= ReadNarrativeTypeNames();
    private List<string> ReadNarrativeTypeNames() 
        => Folder.GetFile("RType.lst").ReadContentsAsLinesOfText(true).Take(NarrTypeCount).ToList();
    public override string ToString() => base.ToString() + " (" + Name + ")";
    internal static readonly PluralizableString Description = new PluralizableString("InspectVue Fire Library", "InspectVue Fire Libraries");
    ApplianceCollection? lazyAppliances;
    List<string>? lazyNarrativeTypeNames;
    private const int NarrTypeCount = 4;
}
