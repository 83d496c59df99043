/*
 * A narrative entry that belongs to at most one NarrativeCollection and takes its context, owning
 * category, position and parent from that collection through Siblings. Summary works as a
 * case-insensitive key within the collection, and setting it to a value another sibling already
 * uses throws. The narrative type is stored as a lookup reference, resolved against the context's
 * narrative types on each read, and falls back to a stored display value. Changes to IsIncluded
 * are passed to the owning category, and only members marked JsonProperty are serialized.
 */
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Json;
using BriroZo.Core.Search;
using Newtonsoft.Json;
using TorraRa.Model.Interfaces;
using TorraRa.Plugins;
using TorraRa.Plugins.TextGenerator;
using BriroZo.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TorraRa.Model;

/// <summary>
/// Represents a narrative object within a report, encapsulating its type, summary, full text, notes, selection status, and generator information.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public sealed class Narrative : ContextItem, ICheckable, INamable, ISupportsNotes, ISupportsImages, IMultiTextSearchable
{
    /// <summary>
    /// The <see cref="NarrativeCollection"/> that contains this <see cref="Narrative"/>.
    /// </summary>
    public NarrativeCollection? Siblings { get; internal set; }

    /// <summary>
    /// Null when the narrative belongs to no collection, so IsFirst is then false because null
    /// never equals 0.
    /// </summary>
    public int? CurrentIndex => Siblings?.IndexOf(this);

    public bool IsFirst => CurrentIndex == 0;

    /// <summary>
    /// Checking CurrentIndex for null first guarantees Siblings is non-null, which is why the
    /// null-forgiving operator is used; a detached narrative is neither first nor last.
    /// </summary>
    public bool IsLast => CurrentIndex is not null && CurrentIndex == Siblings!.Count - 1;

    public override Context? Context => Siblings?.Context;

    #region Summary

    private string _summary = "New Narrative";
    [JsonProperty]
    public string Summary
    {
        get => _summary;
        set
        {
            // The narrative itself is excluded from the duplicate check, so re-setting its own
            // summary with different casing does not throw, and a detached narrative accepts any
            // value.
            if (Siblings?.SummaryExists(value, this) ?? false)
            {
                throw new DuplicateKeyException("Summary");
            }

            SetProperty(value, ref _summary);
        }
    }

    #endregion Summary

    #region FullText

    private string? _fullText = null;
    [JsonProperty]
    public string? FullText { get => _fullText; set => SetProperty(value, ref _fullText); }

    #endregion FullText

    #region NarrativeType

    /// <summary>
    /// Serialized under the name "NarrativeType"; the converter accepts either a plain string or an
    /// object for this field.
    /// </summary>
    [JsonProperty(nameof(NarrativeType))]
    [JsonConverter(typeof(NarrativeTypeLookupRef.Converter))]
    private NarrativeTypeLookupRef NarrativeTypeRef = new();

    [JsonIgnore]
    public NarrativeType? NarrativeType
    {
        // Resolved on every read against the current context's types; with no context, an empty
        // collection is passed instead.
        get => NarrativeTypeRef.Get(Context?.NarrativeTypes ?? []);
        set
        {
            NarrativeTypeRef.Set(value);
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Falls back first to the reference's display value, such as a name read from JSON as a plain
    /// string, and then to "[Not Set]".
    /// </summary>
    [JsonIgnore]
    public string? NarrativeTypeName => NarrativeType?.Name ?? NarrativeTypeRef.DisplayValue ?? "[Not Set]";

    #endregion NarrativeType

    #region Notes

    private string? _notes = null;
    [JsonProperty]
    public string? Notes
    {
        get => _notes;
        set
        {
            // The value passes through TrimToNull before it is stored, and the HasNotes
            // notification is raised only when SetProperty reports a change.
            if (SetProperty(value.TrimToNull(), ref _notes))
            {
                NotifyPropertyChanged(nameof(HasNotes));
            }
        }
    }

    public bool HasNotes => !string.IsNullOrWhiteSpace(Notes);

    #endregion Notes

    #region OwningCategory

    public Category? OwningCategory => Siblings?.Category;

    public override ContextItem? Parent => OwningCategory;
    #endregion OwningCategory

    #region IsIncluded

    private bool _isIncluded = true;
    [JsonProperty]
    public bool IsIncluded
    {
        get => _isIncluded;
        set
        {
            if (SetProperty(value, ref _isIncluded))
            {
                // Passes the new value to the owning category so it can update its own inclusion
                // state; nothing is sent when the value is unchanged or there is no category.
                OwningCategory?.Refresh_IsIncluded(value);
            }
        }
    }

    [JsonIgnore]
    bool ICheckable.IsChecked
    {
        get => IsIncluded;
        set => IsIncluded = value;
    }

    #endregion IsIncluded

    /// <summary>
    /// Returns null with no context; otherwise it copies the owning category's hierarchy and
    /// appends this narrative, so a category hierarchy [A, B] gives [A, B, this narrative].
    /// </summary>
    public override IReadOnlyList<ContextItem>? GetHierarchy() => Context is null ? null : new List<ContextItem>(OwningCategory?.GetHierarchy()!) { this }.AsReadOnly();

    #region INamable

    string INamable.Name => Summary;

    #endregion INamable

    #region ISearchable

    /// <summary>
    /// When no type is known, NarrativeTypeName supplies "[Not Set]", so searches can match that
    /// text; FullText and Notes may be null entries.
    /// </summary>
    string[] IMultiTextSearchable.GetSearchableText() => [ Summary, NarrativeTypeName!, FullText, Notes ];

    #endregion ISearchable

    #region ISupportsAnnotatedImages

    [JsonProperty]
    public AnnotatedImageCollection Images { get; } = [];

    public bool HasImages => Images.Count > 0;

    #endregion ISupportsAnnotatedImages

    public override string ToString() => Summary;

    public override IEnumerable<ISelectable>? GetSelectableChildren() => null;

    #region TextGenerator

    private string? _textGeneratorID = null;
    [JsonProperty]
    public string? TextGeneratorID { get => _textGeneratorID; set => SetProperty(value.TrimToNull(), ref _textGeneratorID); }

    public Info? TextGeneratorInfo
    {
        // Looks up the stored ID through the shared plugins manager on every read; the result is
        // null when no ID is stored or the plugin found is not an Info.
        get => TextGeneratorID is null ? null: PluginsManager.Default.GetPluginByID(TextGeneratorID) as Info;
        // Assigning null clears the stored ID.
        set => TextGeneratorID = value?.ID;
    }

    private string? _textGeneratorJSON = null;
    /// <summary>
    /// Generator settings are kept as a raw JSON string and pass through TrimToNull, like the ID.
    /// </summary>
    [JsonProperty]
    public string? TextGeneratorSettingsJSON { get => _textGeneratorJSON; set => SetProperty(value.TrimToNull(), ref _textGeneratorJSON); }
    #endregion TextGenerator
}
