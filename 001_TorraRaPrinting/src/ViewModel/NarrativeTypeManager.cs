using System.Collections.ObjectModel;
using BriroZo.Model;
using TorraRa.Model;

namespace TorraRa.Printing.ViewModel;

/// <summary>
/// Orders narrative types by name, and names it doesn't know sort after every known type. FromName
/// and NormalizeName throw when no type matches the name, because they use First.
/// </summary>
public class NarrativeTypeManager
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NarrativeTypeManager"/> class.
    /// </summary>
    /// <param name="context">The context containing narrative types.</param>
    public NarrativeTypeManager(Context context)
    {
        // Union drops duplicate types and puts undefined types after the context's own, so
        // undefined types get the higher sort indexes.
        AllNarrativeTypes = context.NarrativeTypes
            .Union(context.GetUndefinedNarrativeTypes())
            .ToList()
            .AsReadOnly();
        UsedNarrativeTypes = context.GetUsedNarrativeTypes();

        // Only the first type with a given name is kept, so each name maps to a single index.
        var usedNames = new HashSet<string>();
        // Indexes are counted after duplicates are dropped: names A, B, A, C give A 0, B 1 and C
        // 2.
        SortIndexLookup = AllNarrativeTypes
            .Where(nt =>
            {
                if (usedNames.Contains(nt.Name))
                {
                    return false;
                }
                usedNames.Add(nt.Name);
                return true;
            })
            .Select((narrativeType, index) => new KeyValuePair<string, int>(narrativeType.Name, index))
            .ToReadOnlyDictionary(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gets the collection of narrative types.
    /// </summary>
    public ReadOnlyCollection<NarrativeType> AllNarrativeTypes { get; }

    /// <summary>
    /// Gets the collection of used narrative types.
    /// </summary>
    public ReadOnlyCollection<NarrativeType> UsedNarrativeTypes { get; }

    /// <summary>
    /// Gets the lookup of sorted order of all narrative types by name.
    /// </summary>
    public ReadOnlyDictionary<string, int> SortIndexLookup { get; }

    /// <summary>
    /// Gets the narrative type from its narrative type name.
    /// </summary>
    /// <param name="name">the narrative type name</param>
    /// <returns>The <see cref="NarrativeType"/> with the specified name.</returns>
    public NarrativeType FromName(string name) =>
        AllNarrativeTypes.First(nt => name.Equals(nt.Name, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Gets the narrative type name of the narrative exactly as labeled (corrects name case to match NarrativeTypes).
    /// </summary>
    public string NormalizeName(Narrative narrative) =>
        FromName(narrative.NarrativeTypeName).Name;

    /// <summary>
    /// Gets the sort index for the narrative type of the specified narrative.
    /// </summary>
    /// <param name="narrative">The narrative whose type to look up.</param>
    /// <returns>The sort index as defined in the context, or <see cref="int.MaxValue"/> if not found.</returns>
    public int GetSortIndex(Narrative narrative) =>
        SortIndexLookup.TryGetValue(narrative.NarrativeTypeName, out int index)
            ? index
            : int.MaxValue;
}
