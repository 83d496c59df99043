/*
 * An observable list of narratives owned by one category that keeps each narrative's Siblings
 * back-reference in step with its membership and keeps summaries unique, ignoring case. Insert and
 * replace reject a narrative that is already in this or another collection, or whose summary
 * clashes; remove and clear detach items before the base call. Each collection change then asks
 * the category to recompute its inclusion state. A separate extension deep-copies narratives
 * through a JSON round trip.
 */
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace TorraRa.Model;

public static class EnumerableNarrativeExtensions
{
    /// <summary>
    /// Copies by serializing to JSON and reading the result back, so only JsonProperty members
    /// carry over and the copies have no Siblings; an empty input gives an empty array.
    /// </summary>
    public static Narrative[] Clone(this IEnumerable<Narrative> target)
    {
        string json = JsonConvert.SerializeObject(target);

        return JsonConvert.DeserializeObject<Narrative[]>(json) ?? throw new InvalidOperationException("Failed to clone narratives");
    }
}

public sealed class NarrativeCollection(Category category) : ObservableCollection<Narrative>
{
    [JsonIgnore]
    public readonly Category Category = category;

    public Context? Context => Category.Context;

    #region Base Class Overrides

    /// <summary>
    /// All checks run before Siblings is assigned, so a rejected narrative is left untouched.
    /// </summary>
    protected override void InsertItem(int index, Narrative narrative)
    {
        if (narrative.Siblings == this)
        {
            throw new ItemAlreadyExistsException();
        }

        if (narrative.Siblings is not null)
        {
            throw new MemberOfAnotherCollectionException();
        }

        if (SummaryExists(narrative.Summary))
        {
            throw new DuplicateKeyException(nameof(Narrative.Summary));
        }

        narrative.Siblings = this;
        base.InsertItem(index, narrative);
    }

    protected override void RemoveItem(int index)
    {
        var item = Items[index];
        // Detaching the item lets the removed narrative be inserted into another collection later.
        item.Siblings = null;
        base.RemoveItem(index);
    }

    protected override void SetItem(int index, Narrative narrative)
    {
        var oldItem = Items[index];

        // Replacing an item with itself skips every check and only repeats the base set.
        if (oldItem != narrative)
        {
            if (narrative.Siblings == this)
            {
                throw new ItemAlreadyExistsException();
            }

            if (narrative.Siblings is not null)
            {
                throw new MemberOfAnotherCollectionException();
            }

            // The outgoing item is ignored, so its replacement may reuse its summary; for example,
            // replacing "Pump" with a new narrative named "pump" succeeds.
            if (SummaryExists(narrative.Summary, oldItem))
            {
                throw new DuplicateKeyException(nameof(Narrative.Summary));
            }

            oldItem.Siblings = null;
            narrative.Siblings = this;
        }

        base.SetItem(index, narrative);
    }

    protected override void ClearItems()
    {
        foreach (var item in Items)
        {
            item.Siblings = null;
        }

        base.ClearItems();
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);
        // Runs after base listeners are notified, for every add, remove, replace, move or clear.
        Category.Refresh_IsIncluded(propertyChanged: false);
    }

    #endregion Base Class Overrides

    /// <summary>
    /// Compares with culture-aware, case-insensitive equality and skips ignoredNarrative, which
    /// lets a narrative keep its own summary.
    /// </summary>
    public bool SummaryExists(string summary, Narrative? ignoredNarrative = null) => Items.Where(narrative => narrative != ignoredNarrative).Any(narrative => narrative.Summary.Equals(summary, StringComparison.CurrentCultureIgnoreCase));
}
