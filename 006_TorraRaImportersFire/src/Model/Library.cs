/*
 * Models one library folder as the root of the model tree, with appliances and narrative type
 * names loaded lazily and cached on first access. Instances come only from the factory methods,
 * which accept a folder only when it passes the library-folder check.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

using BriroZo.Core;

using TorraRa.Importers.Fire.Dialogs;
using TorraRa.Model;

namespace TorraRa.Importers.Fire.Model;

/// <summary>
/// Represents a <b>TorraRa</b> library folder and its subfolders and content.
/// </summary>
sealed class Library : ModelBase
{
  internal const string MasterLibraryName = "Master";
  internal const string AppliancesFolderName = "Appliance";

  #region Factory Methods
  /// <summary>
  /// Returns true exactly when a library was created, so callers can use library without a null
  /// check.
  /// </summary>
  internal static bool TryGetFromFolder(DirectoryInfo? folder, [NotNullWhen(true)] out Library? library)
    => (library = TryGetFromFolder(folder)) is not null;

  internal static Library? TryGetFromFolder(DirectoryInfo? folder)
    => folder.IsLibraryFolder() ? new(folder!) : null; // DirectoryInfoExtensions provides IsLibraryFolder()
  #endregion

  internal static readonly PluralizableString Description = new("InspectVue Fire Library", "InspectVue Fire Libraries");

  private Library(DirectoryInfo folder)
    : base(null)
  {
    Name = folder.Name;
    Folder = folder;
    // Only a folder named exactly "Master" is the master library; the comparison is
    // case-sensitive.
    IsMaster = folder.Name is MasterLibraryName;
  }

  public string Name { get; }

  public DirectoryInfo Folder { get; }

  public bool IsMaster { get; }

  internal ApplianceCollection Appliances => lazyAppliances ?? (lazyAppliances = new(this));

  internal List<string> NarrativeTypeNames { get => lazyNarrativeTypeNames ?? (lazyNarrativeTypeNames = ReadNarrativeTypeNames()); }

  /// <summary>
  /// Keeps at most the first four non-blank trimmed lines of "RType.lst".
  /// </summary>
  private List<string> ReadNarrativeTypeNames() => Folder.GetFile("RType.lst").ReadContentsAsLinesOfText(trimLines: true, omitBlankLines: true, collapseInnerWhiteSpace: true).Take(4).ToList();

  public override string ToString() => base.ToString() + " (" + Name + ")";

  private ApplianceCollection? lazyAppliances;
  private List<string>? lazyNarrativeTypeNames;
}
