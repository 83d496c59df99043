/*
 * Describes the narratives report section: legend, casing, page-break, category, text, colour,
 * image and notes options, each kept in ObservableStorage with its default in the getter. Three
 * private write-only properties map older JSON keys onto the current notes properties while
 * reading, and since they have no getter the old keys are never written back. The nested Generator
 * lets the manager add one section while none is present.
 */
using Newtonsoft.Json;


namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("narratives")]
public sealed class NarrativesSection : ReportSectionInfo
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<NarrativesSection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection() => new NarrativesSection();
    }

    public static readonly string DefaultDisplayName = "Narratives";

    /// <summary>
    /// Json.NET includes private members marked with JsonProperty, so an old "PrintInspectorNotes"
    /// key still sets PrintNotes; if a file carries both old and new keys, whichever the reader
    /// meets last wins, because both paths end in the same SetProperty.
    /// </summary>
    [JsonProperty("PrintInspectorNotes")] private bool PrintInspectorNotes_Compat  { set => PrintNotes = value; }
    [JsonProperty("InspectorNotesInItalics")] private bool InspectorNotesInItalics_Compat  { set => PrintNotesInItalics = value; }
    /// <summary>
    /// A null colour from an old file is stored as null, which makes NotesColorInfo read back as
    /// Orange.
    /// </summary>
    [JsonProperty("InspectorNotesColorInfo")] private BriroZo.Core.Media.ColorInfo? InspectorNotesColorInfo_Compat { set => NotesColorInfo = value; }

    public override string DisplayName => DefaultDisplayName;

    public bool PrintNarrativeTypeLegend
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }
    
    public bool PrintNarrativeTypesInUppercase
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }
    
    public bool PageBreakBeforeRootCategories
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }

    public bool PrintCategoryInformation
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }

    public NarrativeTextStyle NarrativeTextStyle
    {
        get => GetProperty(NarrativeTextStyle.Full);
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
    
    /// <summary>
    /// Reads 3 until set, unlike LargeImagesSection's 2 and SummarySection's 0.
    /// </summary>
    public int ImagesPerRow
    {
        get => GetProperty(3);
        set => SetProperty(value);
    }

    public bool IncludeImageDescriptions
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }

    public bool PrintNotes
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }

    public bool PrintNotesInItalics
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }

    public BriroZo.Core.Media.ColorInfo NotesColorInfo
    {
        get => GetProperty((BriroZo.Core.Media.ColorInfo?)null) ?? BriroZo.Core.Media.ColorInfo.Orange;
        set => SetProperty(value);
    }
}
