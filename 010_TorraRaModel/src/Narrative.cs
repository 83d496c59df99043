/*
 * A narrative is a summary-keyed text item that joins one NarrativeCollection at a time. The
 * collection sets Siblings, which supplies the narrative's owning category, context and position.
 * Summaries must be unique within a collection, ignoring case under the current culture, and this
 * is checked on rename, insert and replace. The narrative type is held as a lookup reference,
 * resolved against the context's narrative types when read or serialized, and inclusion changes
 * are pushed up to the owning category.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Search;
using BriroZo.Model;
using Newtonsoft.Json;
using TorraRa.Model.Interfaces;
using TorraRa.Plugins;
using static TorraRa.Plugins.TextGenerator;

namespace TorraRa.Model;

/// <summary>
/// OptIn writes only members marked JsonProperty, so Siblings and computed properties stay out of
/// the JSON.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public sealed class Narrative :
    ContextItem,
    ICheckable,
    INamable,
    ISupportsNotes,
    ISupportsImages,
    IMultiTextSearchable
{
    [JsonProperty]
    public new string Summary
    {
        get => _summary;
        set
        {
            // A detached narrative accepts any summary. Inside a collection, a case-insensitive
            // match on another sibling throws before the value changes. Example: renaming to
            // "roof" throws if a sibling holds "Roof", but recasing its own summary is allowed.
            if (Siblings?.SummaryExists(value, this) ?? false)
                throw new DuplicateKeyException(nameof(Summary));
            SetProperty(value, ref _summary);
        }
    }

    /// <remarks>The contents for this narrative as defined by the Author</remarks>
    [JsonProperty] public string? FullText { get => _fullText; set => SetProperty(value, ref _fullText); }

    /// <summary>
    /// 	Gets or sets the narrative type.
    /// </summary>
    [JsonProperty(nameof(NarrativeType))]
    [JsonConverter(typeof(NarrativeTypeLookupRef.Converter))]
    private NarrativeTypeLookupRef NarrativeTypeRef = new();

    [JsonIgnore]
    public NarrativeType? NarrativeType
    {
        get
        {
            // Without a context, the reference is resolved against an empty list.
            return NarrativeTypeRef.Get(Context?.NarrativeTypes ?? []);
        }
        set
        {
            // Change notification is raised by hand because the value goes into the reference, not
            // through SetProperty.
            NarrativeTypeRef.Set(value);
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Falls back to the reference's stored display value when the type cannot be resolved, and
    /// then to "[Not Set]".
    /// </summary>
    [JsonIgnore] public string NarrativeTypeName => NarrativeType?.Name ?? NarrativeTypeRef.DisplayValue ?? "[Not Set]";

    [JsonProperty]
    public string? TextGeneratorID { get => _textGeneratorID; set => SetProperty(value.TrimToNull(), ref _textGeneratorID); }
    [JsonProperty]
    public string? TextGeneratorSettingsJSON { get => _textGeneratorJSON; set => SetProperty( value.TrimToNull(), ref _textGeneratorJSON); }




    /// <remarks>For user notes about this item, not exported and not bindable.</remarks>
    [JsonProperty]
    public string? Notes
    {
        get => _notes;
        set
        {
            // HasNotes is notified only when SetProperty reports that the stored value changed.
            if (SetProperty(value.TrimToNull(), ref _notes!))
                NotifyPropertyChanged(nameof(HasNotes));
        }
    }

    public bool HasNotes => !string.IsNullOrWhiteSpace(Notes);

    #region ISupportsImages

    [JsonProperty] public AnnotatedImageCollection Images { get; } = [];

    #endregion

    #region Estimate Items

    [JsonProperty]
    public EstimateItem.Collection EstimateItems { get; } = [];

    #endregion

    /// <summary>
    /// Ownership comes entirely from Siblings, so a detached narrative has no category, parent or
    /// context.
    /// </summary>
    public Category? OwningCategory => Siblings?.Category;

    public override ContextItem? Parent => OwningCategory;

    #region Include / Included

    [JsonProperty]
    public bool IsIncluded
    {
        get => _isIncluded;
        set
        {
            // Only a real change is forwarded, with the new value, to the owning category.
            if (SetProperty(value, ref _isIncluded))
                OwningCategory?.Refresh_IsIncluded(value);
        }
    }

    #endregion

    public NarrativeCollection? Siblings { get; internal set; }

    /// <summary>
    /// Null when detached, and IsFirst and IsLast are then both false.
    /// </summary>
    public int? CurrentIndex => Siblings?.IndexOf(this);

    public bool IsFirst => CurrentIndex is 0;

    /// <summary>
    /// Example: with three siblings, index 2 makes IsLast true.
    /// </summary>
    public bool IsLast => CurrentIndex is not null && CurrentIndex == Siblings!.Count - 1;

    public override Context? Context => Siblings?.Context;

    public override IReadOnlyList<ContextItem>? GetHierarchy()
    {
        // A non-null Context implies Siblings, and so OwningCategory, are set, which the
        // null-forgiving access below relies on.
        if (Context is null) return null;
        return [.. OwningCategory!.GetHierarchy()!, this];
    }

    string INamable.Name => Summary;

    /// <summary>
    /// FullText and Notes may be null entries in this array.
    /// </summary>
    string[] IMultiTextSearchable.GetSearchableText() => [Summary, NarrativeTypeName, FullText, Notes];

    public bool HasImages => Images.Count > 0;

    public override string ToString() => Summary;

    [JsonIgnore]
    bool ICheckable.IsChecked { get => IsIncluded; set => IsIncluded = value; }

    /// <summary>
    /// Narratives are leaves in the selection tree.
    /// </summary>
    public override IEnumerable<ISelectable>? GetSelectableChildren() => null;

    /// <summary>
    /// New narratives start with this summary, so adding a second unrenamed one to the same
    /// collection throws DuplicateKeyException.
    /// </summary>
    private string? _summary = "New Narrative";
    private string? _fullText;
    private string? _notes;

    [OnSerializing]
    private void OnSerializing(StreamingContext context)
    {
        // The reference is refreshed from the resolved type before writing. When the type is
        // unresolved, the reference is written as it was.
        var narrativeType = NarrativeTypeRef.Get(this.Context?.NarrativeTypes ?? []);
        if (narrativeType is not null) NarrativeTypeRef.Set(narrativeType);
    }

    private string? _textGeneratorID;
    private string? _textGeneratorJSON;

    public Info? TextGeneratorInfo
    {
        // Looks the plugin up on every read, and yields null when it is missing or not an Info.
        // Setting null clears the ID.
        get => TextGeneratorID is null ? null : PluginsManager.Default.GetPluginByID(TextGeneratorID) as Info;
        set => TextGeneratorID = value?.ID;
    }


}

/// <summary>
/// Belongs to one category and keeps each member's Siblings pointing back to itself.
/// </summary>
public sealed class NarrativeCollection(Category category) : ObservableCollection<Narrative>, IReadOnlyList<Narrative>
{
    [JsonIgnore]
    public readonly Category Category = category;

    public Context? Context => Category.Context;

    protected override void InsertItem(int index, Narrative narrative)
    {
        // Insert rejects a narrative already here, one owned by another collection and a duplicate
        // summary, in that order, before attaching it.
        if (ReferenceEquals(narrative.Siblings, this))
            throw new ItemAlreadyExistsException();

        if (narrative.Siblings is not null)
            throw new MemberOfAnotherCollectionException();

        if (SummaryExists(narrative.Summary))
            throw new DuplicateKeyException(nameof(Narrative.Summary));

        // Siblings is set before the base insert, so change-event handlers already see the
        // narrative attached.
        narrative.Siblings = this;
        base.InsertItem(index, narrative);
    }

    protected override void RemoveItem(int index)
    {
        // Detaching first frees the removed narrative to join another collection.
        Items[index].Siblings = null;
        base.RemoveItem(index);
    }

    protected override void SetItem(int index, Narrative narrative)
    {
        // The replaced narrative is detached and the new one attached, with the same rules as insert.
        var oldNarrative = Items[index];
        // Reassigning the same instance skips the checks, which would otherwise fail because it is
        // already a member.
        if (!ReferenceEquals(oldNarrative, narrative))
        {
            if (ReferenceEquals(narrative.Siblings, this))
                throw new ItemAlreadyExistsException();

            if (narrative.Siblings is not null)
                throw new MemberOfAnotherCollectionException();

            // The outgoing narrative is ignored, so its replacement may reuse the same summary.
            if (SummaryExists(narrative.Summary, oldNarrative))
                throw new DuplicateKeyException(nameof(Narrative.Summary));

            oldNarrative.Siblings = null;
            narrative.Siblings = this;
        }
        base.SetItem(index, narrative);
    }

    protected override void ClearItems()
    {
        // Every member is detached so the cleared narratives can be added elsewhere.
        foreach (var narrative in Items)
            narrative.Siblings = null;
        base.ClearItems();
    }

    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);
        // After every change, including a clear, the category recomputes its inclusion, passing
        // false rather than any item's value.
        Category.Refresh_IsIncluded(false);
    }

    /// <summary>
    /// ignoredNarrative lets a narrative being renamed, or the one being replaced, skip its own summary.
    /// </summary>
    public bool SummaryExists(string summary, Narrative? ignoredNarrative = null) =>
                                            this.Where(narrative => narrative != ignoredNarrative)
                                            .Any(narrative => narrative.Summary.Equals(summary, StringComparison.CurrentCultureIgnoreCase));
}
