/*
 * Finds narrative types by case-insensitive name and can add one on demand; a requested name that
 * trims to null never matches. Lookups scan the list and return the first match, so with duplicate
 * names the earliest added one wins.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TorraRa.Model;

public class NarrativeTypeCollection : ObservableCollection<NarrativeType>
{
	public bool IsDefined(string name) => TryGet(name) is not null;

	public NarrativeType GetOrCreate(string name)
	{
		if (TryGet(name) is NarrativeType narrativeType)
		{
			return narrativeType;
		}
		else
		{
			// An unknown name gets a new type with no description and a black colour, and the name
			// is stored untrimmed, as given.
			narrativeType = new NarrativeType(name);
			Add(narrativeType);
			return narrativeType;
		}
	}

	public NarrativeType? this[string name] => TryGet(name);

	public NarrativeType? TryGet(string name)
	{
		string? trimmedName = name.TrimToNull();
		return trimmedName is not null
			 ? this.FirstOrDefault(narrativeType => narrativeType.Name.Equals(trimmedName, StringComparison.OrdinalIgnoreCase))
			 : null;
	}

	public bool TryGet(string name, [NotNullWhen(true)] out NarrativeType? narrativeType) =>
		 (narrativeType = TryGet(name)) is not null;

	public NarrativeType? TryGet(Narrative narrative)
	{
		// Unlike the string overload, this does not trim the narrative's type name before
		// comparing.
		string? narrativeTypeName = narrative.NarrativeTypeName;
		return narrativeTypeName is not null
			 ? this.FirstOrDefault(narrativeType => narrativeType.Name.Equals(narrativeTypeName, StringComparison.OrdinalIgnoreCase))
			 : null;
	}

	public bool TryGet(Narrative narrative, [NotNullWhen(true)] out NarrativeType? narrativeType) =>
		 (narrativeType = TryGet(narrative)) is not null;
}
