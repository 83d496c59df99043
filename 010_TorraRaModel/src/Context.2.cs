/*
 * Abstract base for a document-like container that owns a category tree, documents, narrative type
 * definitions and print configurations. It walks the included categories and narratives to find
 * which narrative type names are in use, then compares them case-insensitively with the defined
 * NarrativeTypes. The last used print configuration is stored only by name and looked up again on
 * each read. The generic subclass uses the concrete type to look up file type details once per
 * type.
 */
#region

using System.Collections.Immutable;
using System.Collections.ObjectModel;
using BriroZo.Core;
using BriroZo.Windows.IO;
using Newtonsoft.Json;
using TorraRa.Model.Printing;

#endregion

namespace TorraRa.Model;

public abstract class Context : ObservableObject
{
    private string _name;
    public VersionInfo Version { get; } = new(1, 0, 0, 0);

    private string? _notes = null;
    
    public NarrativeTypeCollection NarrativeTypes { get; } = new();
    
    public int CategoryGroupingLevels { get; set; } = 2;

    protected Context()
    {
        // The default name uses the runtime type, so a subclass named Report starts as "New
        // Report".
        _name = "New " + GetType().Name;
        // The collections take this context as their owner, and field initializers cannot refer to
        // this, so they are built here.
        Categories = new(this);
        Documents = new(this);
        PrintConfigurations = new(this);
    }

    public CategoryCollection Categories { get; }

    public DocumentCollection Documents { get; }
    
    [JsonIgnore]
    public abstract IContextProxy Proxy { get; }

    public string Name
    {
        get => _name;
        set => SetProperty(value, ref _name);
    }
    
    public string? Notes
    {
        get => _notes;
        set => SetProperty(value, ref _notes);
    }
    
    public override string ToString() => GetType().Name + ": " + Name;

    
    /// <summary>
    /// Example: if "Finding" is defined and the tree uses "finding" and "Note", only a new
    /// NarrativeType("Note") is returned, because matching ignores case.
    /// </summary>
    public ReadOnlyCollection<NarrativeType> GetUndefinedNarrativeTypes()
    {
        var definedNarrativeTypeNames = NarrativeTypes
            .Select(narrativeType => narrativeType.Name)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        var undefinedNarrativeTypeNames = GetUsedNarrativeTypeNames(Categories)
                                          .Where(name => !definedNarrativeTypeNames.Contains(name))
                                          .OrderBy(name => name);

        return undefinedNarrativeTypeNames.Select(name => new NarrativeType(name))
                                          .ToList()
                                          .AsReadOnly();
    }

    /// <summary>
    /// Defined types come first, in NarrativeTypes order. Placeholder types follow for used names
    /// that have no definition.
    /// </summary>
    public ReadOnlyCollection<NarrativeType> GetUsedNarrativeTypes()
    {
        var usedNames = GetUsedNarrativeTypeNames(Categories)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        var orderedResult = new List<NarrativeType>();

        var knownMatches = NarrativeTypes
            .Where(nt => usedNames.Contains(nt.Name))
            .ToList();

        foreach (var nt in knownMatches)
        {
            orderedResult.Add(nt);
            // Removing the name stops the loop below from also creating a placeholder for a type
            // that is already defined.
            usedNames.Remove(nt.Name);
        }

        foreach (var name in usedNames)
        {
            var narrativeType = new NarrativeType(name);
            orderedResult.Add(narrativeType);
        }

        return orderedResult.AsReadOnly();
    }
    
    /// <summary>
    /// The case-insensitive set folds together names that differ only by case, such as "Note" and
    /// "note".
    /// </summary>
    private static ImmutableHashSet<string> GetUsedNarrativeTypeNames(IEnumerable<Category> categories) =>
        GetUnique(categories).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Depth-first walk. An excluded category hides its whole subtree, and excluded narratives and
    /// null type names are skipped. The same name can be yielded more than once, so callers remove
    /// duplicates.
    /// </summary>
    internal static IEnumerable<string> GetUnique(IEnumerable<Category> categories)
    {
        foreach (var category in categories.Where(c => c.IsIncluded))
        {
            foreach (var narrative in category.Narratives.Where(n => n.IsIncluded))
            {
                if (narrative.NarrativeTypeName is { } name) yield return name;
            }

            foreach (var name in GetUnique(category.Subcategories))
                yield return name;
        }
    }
    

    #region Printing
    
    public PrintConfigurationCollection PrintConfigurations { get; }
    
    /// <summary>
    /// The value is private but still serialized, which lets the choice survive a save and reload.
    /// </summary>
    [JsonProperty]
    private string? LastUsedPrintConfigurationName { get; set; }
    
    [JsonIgnore]
    public PrintConfiguration? LastUsedPrintConfiguration
    {
        // If no configuration has this name, for example after a rename, the result is null.
        get => PrintConfigurations.TryGet(LastUsedPrintConfigurationName, out var config) ? config : null;
        set => LastUsedPrintConfigurationName = value?.Name;
    }
    
    #endregion

    #region Helpers
    
    /// <summary>
    /// All Categories in the Collection, recursively.
    /// </summary>
    [JsonIgnore]
    public List<Category> AllCategories
    {
        get
        {
            // Top-level categories come first, then each one's descendants, so roots A and B,
            // where A has a child A1, give [A, B, A1]. IsIncluded is ignored.
            var all = new List<Category>(Categories);
            foreach (var category in Categories)
            {
                all.AddRange(category.AllSubcategories);
            }
            return all;
        }
    }
    
    /// <summary>
    /// All narratives in the Collection, recursively.
    /// </summary>
    [JsonIgnore]
    public List<Narrative> AllNarratives
    {
        get
        {
            List<Narrative> allNarratives = [];
            // A new list is built on every access, so changing it does not change the context.
            AllCategories.ForEach(category => allNarratives.AddRange(category.Narratives));
            return allNarratives;
        }
    }
    
    #endregion
}

/// <summary>
/// Each concrete TContext gets its own static FileTypeDetails, read from that type.
/// </summary>
public abstract class Context<TContext> : Context where TContext : Context<TContext>
{
    public static readonly FileTypeDetailsAttribute FileTypeDetails = FileTypeDetailsAttribute.ForType(typeof(TContext));
}
