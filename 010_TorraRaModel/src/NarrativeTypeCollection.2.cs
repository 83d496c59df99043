using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TorraRa.Model;

/// <summary>
/// Collection of <see cref="NarrativeType"/> entities.
/// </summary>
public class NarrativeTypeCollection : ObservableCollection<NarrativeType>
{
    /// <summary>
    /// Indicates whether a <see cref="NarrativeType"/> with the specified <paramref name="name"/> is present.
    /// </summary>
    /// <param name="name">Name of the <see cref="NarrativeType"/> to query.  Names are case insensitive.</param>
    /// <returns><c>True</c> if the specified <see cref="NarrativeType"/> is present; <c>False</c> otherwise.</returns>
    public bool IsDefined(string name) => TryGet(name) is not null;

    /// <summary>
    /// Lookup ignores case and surrounding whitespace, but a new type keeps the name exactly as
    /// passed.
    /// </summary>
    public NarrativeType GetOrCreate(string name)
    {
        if (TryGet(name) is not { } narrativeType)
        {
            narrativeType = new NarrativeType(name);
            Add(narrativeType);
        }

        return narrativeType;
    }

    public NarrativeType? this[string name] => TryGet(name);

    /// <summary>
    /// Try to get a specific <see cref="NarrativeType"/> by name.
    /// </summary>
    /// <param name="name">The name of the <see cref="NarrativeType"/> to get.</param>
    /// <returns><c>null</c> if the named <see cref="NarrativeType"/> does not exist; the requested <see cref="NarrativeType"/> otherwise.</returns>
    public NarrativeType? TryGet(string? name)
    {
        // Null, empty or whitespace-only names never match.
        if (name.TrimToNull() is not { } trimmedName)
        {
            return null;
        }

        return this.FirstOrDefault(narrativeType => narrativeType.Name.Equals(trimmedName, StringComparison.OrdinalIgnoreCase));
    }

    public bool TryGet(string? name, [NotNullWhen(true)] out NarrativeType? narrativeType) => (narrativeType = TryGet(name)) is not null;

    public NarrativeType? TryGet(Narrative narrative)
    {
        // NarrativeTypeName is never null, so a narrative with no type looks up the literal "[Not
        // Set]" and can match a type by that name.
        return narrative.NarrativeTypeName is { } narrativeTypeName ? this.FirstOrDefault(narrativeType => narrativeType.Name.Equals(narrativeTypeName, StringComparison.OrdinalIgnoreCase)) : null;
    }

    public bool TryGet(Narrative narrative, [NotNullWhen(true)] out NarrativeType? narrativeType) => (narrativeType = TryGet(narrative)) is not null;
}
