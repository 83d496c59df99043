/*
 * Gathers a context's defined and undefined narrative types and gives each distinct name a sort
 * position. It also resolves narrative type names to their type, ignoring case. A narrative's type
 * name can therefore be looked up to get its canonical type, or its index for grouping narratives
 * by type.
 */
using System.Collections.ObjectModel;
using TorraRa.Model;

namespace TorraRa.Printing.ViewModel;

public class NarrativeTypeManager
{
    public NarrativeTypeManager(Context context)
    {
        AllNarrativeTypes = context.NarrativeTypes.Union(context.GetUndefinedNarrativeTypes())
            .ToList().AsReadOnly();

        UsedNarrativeTypes = context.GetUsedNarrativeTypes();

        var usedNames = new HashSet<string>();
        // Duplicates are removed by exact name before Select runs, so indices count distinct names
        // only: names A, B, A, C give A=0, B=1, C=2.
        SortIndexLookup = AllNarrativeTypes.Where(nt =>
        {
            if (usedNames.Contains(nt.Name)) return false;
            usedNames.Add(nt.Name);
            return true;
        }).Select((narrativeType, index) => new KeyValuePair<string, int>(narrativeType.Name, index))
            .ToReadOnlyDictionary(StringComparer.OrdinalIgnoreCase);
    }

    public ReadOnlyCollection<NarrativeType> AllNarrativeTypes { get; }
    public ReadOnlyCollection<NarrativeType> UsedNarrativeTypes { get; }
    public ReadOnlyDictionary<string, int> SortIndexLookup { get; }

    /// <summary>
    /// First throws InvalidOperationException when no type matches. On a match it returns the
    /// stored spelling, which NormalizeName returns in place of the narrative's own casing.
    /// </summary>
    public NarrativeType FromName(string name) => AllNarrativeTypes
        .First(nt => name.Equals(nt.Name, StringComparison.OrdinalIgnoreCase));

    public string NormalizeName(Narrative narrative) => FromName(narrative.NarrativeTypeName).Name;

    public int GetSortIndex(Narrative narrative)
    {
        // Names missing from the lookup get int.MaxValue, so they sort after every known type.
        return SortIndexLookup.TryGetValue(narrative.NarrativeTypeName, out var sortIndex)
            ? sortIndex
            : int.MaxValue;
    }
}
