/*
 * Provides the abstract base for a context, which owns a name, notes, narrative types, an
 * estimate, categories, documents and print configurations. The category, document and
 * print-configuration collections are given the owning context when they are created.
 * Narrative-type queries walk the included categories recursively, gather the type names of
 * included narratives, and compare them to the defined NarrativeTypes without regard to case. The
 * generic subclass resolves file-type details for each concrete context type.
 */
using BriroZo.Core;
using BriroZo.Windows.IO;
using Newtonsoft.Json;
using TorraRa.Model.Printing;
using System.Collections.Immutable;
using System.Collections.ObjectModel;

namespace TorraRa.Model;

public abstract class Context : ObservableObject
{
    [JsonIgnore]
    public abstract IContextProxy Proxy { get; }

    public VersionInfo Version { get; } = new(1, 0, 0, 0);
    private string _name;
    public string Name { get => _name; set => SetProperty(value, ref _name); }

    private string? _notes;
    public string? Notes { get => _notes; set => SetProperty(value, ref _notes); }

    public NarrativeTypeCollection NarrativeTypes { get; } = new();
    private int _narrativeTocLevels = 2;

    public Estimate Estimate { get; } = new();

    protected Context()
    {
        // Uses the runtime subclass name, so a subclass named Report starts as "New Report".
        _name = "New " + GetType().Name;
        // These collections are created here rather than in initializers because they receive this
        // context.
        Categories = new(this);
        Documents = new(this);
        PrintConfigurations = new(this);
    }

    public CategoryCollection Categories { get; }

    public DocumentCollection Documents { get; }

    public override string ToString() => $"{GetType().Name}: {Name}";

    /// <summary>Narrative type names referenced by included narratives in this context
    /// but not defined in NarrativeTypes.</summary>
    public ReadOnlyCollection<NarrativeType> GetUndefinedNarrativeTypes()
    {
        // Comparison ignores case, so a defined "Roof" covers a used "roof".
        var definedNarrativeTypeNames = NarrativeTypes.Select(narrativeType => narrativeType.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);

        // Sorted with the default string comparer, and each undefined name is wrapped in a new
        // NarrativeType that is never added to NarrativeTypes.
        return GetUsedNarrativeTypeNames(Categories)
            .Where(name => !definedNarrativeTypeNames.Contains(name))
            .OrderBy(name => name)
            .Select(name => new NarrativeType(name, null, null))
            .ToList()
            .AsReadOnly();
    }

    /// <summary>Every narrative type actually referenced by a narrative in this context's
    /// Categories tree — defined (the normal case) or undefined (`GetUndefinedNarrativeTypes`)
    /// — each represented as a real <see cref="NarrativeType"/> instance: found as-is for a
    /// defined type, or constructed transiently (never added to `NarrativeTypes`) for an
    /// undefined one.</summary>
    public ReadOnlyCollection<NarrativeType> GetUsedNarrativeTypes()
    {
        // Uses a mutable copy so that defined names can be removed, which leaves only the
        // undefined names.
        var usedNarrativeTypeNames = GetUsedNarrativeTypeNames(Categories).ToHashSet(StringComparer.OrdinalIgnoreCase);

        var result = new List<NarrativeType>();

        // Defined types keep their NarrativeTypes order, and undefined ones are appended after
        // them in set order.
        foreach (var narrativeType in NarrativeTypes.Where(nt => usedNarrativeTypeNames.Contains(nt.Name)).ToList())
        {
            result.Add(narrativeType);
            // For example, if "Roof" and "Wall" are used and only Roof is defined, Wall remains
            // and gets a transient type.
            usedNarrativeTypeNames.Remove(narrativeType.Name);
        }

        foreach (var undefinedName in usedNarrativeTypeNames)
        {
            var undefined = new NarrativeType(undefinedName, null, null);

            result.Add(undefined);
        }

        return result.AsReadOnly();
    }

    /// <summary>
    /// Collapses duplicate names that differ only in case into one entry.
    /// </summary>
    private static ImmutableHashSet<string> GetUsedNarrativeTypeNames(IEnumerable<Category> categories) =>
        GetUsedNarrativeTypeNamesCore(categories).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);

    public int NarrativeTocLevels { get => _narrativeTocLevels; set => SetProperty(value, ref _narrativeTocLevels); }

    public PrintConfigurationCollection PrintConfigurations { get; }

    [JsonIgnore]
    public List<Category> AllCategories
    {
        get
        {
            // Each call builds a new list, with the top-level categories first and then each one's
            // subcategories.
            var allCategories = new List<Category>(Categories);

            foreach (var category in Categories)
            {
                allCategories.AddRange(category.AllSubcategories);
            }

            return allCategories;
        }
    }

    [JsonIgnore]
    public List<Narrative> AllNarratives
    {
        get
        {
            var allNarratives = new List<Narrative>();

            AllCategories.ForEach(category => allNarratives.AddRange(category.Narratives));

            return allNarratives;
        }
    }

    /// <summary>
    /// An excluded category skips its whole subtree, even if a descendant is included. Excluded
    /// narratives and null type names are skipped, and the same name can be yielded more than once.
    /// </summary>
    internal static IEnumerable<string> GetUsedNarrativeTypeNamesCore(IEnumerable<Category> categories)
    {
        foreach (var category in categories.Where(c => c.IsIncluded))
        {
            foreach (var name in category.Narratives.Where(n => n.IsIncluded).Select(n => n.NarrativeTypeName))
            {
                if (name is not null)
                {
                    yield return name;
                }
            }

            foreach (var name in GetUsedNarrativeTypeNamesCore(category.Subcategories))
            {
                yield return name;
            }
        }
    }

}

public abstract class Context<TContext> : Context where TContext : Context<TContext>
{
    /// <summary>
    /// Resolved once for each closed generic type, so every TContext gets its own value.
    /// </summary>
    public static readonly FileTypeDetailsAttribute FileTypeDetails = FileTypeDetailsAttribute.ForType(typeof(TContext));

    /// <summary>
    /// Throws instead of returning null when the attribute names no default folder.
    /// </summary>
    public static DirectoryInfo DefaultFolder =>
        FileTypeDetails.DefaultFolder ?? throw new InvalidOperationException(typeof(TContext).Name + " does not specify a default folder in its FileTypeDetailsAttribute");
}
