/*
 * Describes a summary section, which, unlike the others, may appear several times because its
 * Generator sets SupportsMultiple, keeping CanAdd true. Its options mirror the narratives section
 * with different defaults, such as the Summary text style and 0 images per row, and NarrativeTypes
 * holds a case-insensitive set of type names.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;

namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("summary")]
public sealed class SummarySection : ReportSectionInfo
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<SummarySection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;
        public override bool SupportsMultiple => true;

        protected override ReportSectionInfo GenerateSection() => new SummarySection();
    }

    public static readonly string DefaultDisplayName = "Summary";

    public override string DisplayName
    {
        get
        {
            // Compares case-insensitively: a Heading of "summary" displays as "Summary", while
            // "Roof" displays as "Summary: Roof". An unset or blank heading reads as the default
            // and so shows "Summary".
            return string.Equals(Heading, DefaultDisplayName, StringComparison.OrdinalIgnoreCase) ? DefaultDisplayName : $"Summary: {Heading}";
        }
    }
    public string Heading
    {
        get => GetProperty((string?)null) ?? DefaultDisplayName;
        set
        {
            if (SetProperty(StringExtensions.TrimToNull(value)))
                NotifyPropertyChanged(nameof(DisplayName));
        }
    }

    public string? Description
    {
        get => GetProperty((string?)null);
        set => SetProperty(StringExtensions.TrimToNull(value));
    }

    public NarrativeTextStyle NarrativeTextStyle
    {
        get => GetProperty(NarrativeTextStyle.Summary);
        set => SetProperty(value);
    }

    public NarrativeColorStyle NarrativeColorStyle
    {
        get => GetProperty(NarrativeColorStyle.NarrativeTypeOnly);
        set => SetProperty(value);
    }

    public NarrativePageBreakStyle PageBreakStyle
    {
        get => GetProperty(NarrativePageBreakStyle.BreakAnywhere);
        set => SetProperty(value);
    }

    public int ImagesPerRow
    {
        get => GetProperty(0);
        set => SetProperty(value);
    }

    public bool IncludeImageDescriptions
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }

    public bool CapitalizeNarrativeTypeNames
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }

    /// <summary>
    /// A get-only set held outside ObservableStorage, so adding or removing names raises no
    /// property notification; "Roof" and "ROOF" count as one entry.
    /// </summary>
    public HashSet<string> NarrativeTypes { get; } = new(StringComparer.OrdinalIgnoreCase);
}
