/*
 * Persists the options for the narratives section: the legend, capitalization, page breaks,
 * category details, text and color style, image layout and inspector-note formatting. Every
 * property reads through GetProperty with its own default, so a section with nothing stored
 * reports those defaults. The Generator allows one narratives section per configuration.
 */
using BriroZo.Core;
using BriroZo.Core.Json;
using BriroZo.Core.Media;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "narratives" )]
public sealed class NarrativesSection : ReportSectionInfo
{
    public static readonly string DefaultDisplayName = "Narratives";

    public override string DisplayName => DefaultDisplayName;

    /// <summary>
    /// The legend and category information are on by default; uppercase type names and page breaks
    /// before root categories are off.
    /// </summary>
    public bool PrintNarrativeTypeLegend
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }

    public bool PrintNarrativeTypesInUppercase
    {
        get => GetProperty( false );
        set => SetProperty( value );
    }

    public bool PageBreakBeforeRootCategories
    {
        get => GetProperty( false );
        set => SetProperty( value );
    }

    public bool PrintCategoryInformation
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }

    public NarrativeTextStyle NarrativeTextStyle
    {
        get => GetProperty( NarrativeTextStyle.Full );
        set => SetProperty( value );
    }

    public NarrativeColorStyle NarrativeColorStyle
    {
        get => GetProperty( NarrativeColorStyle.NarrativeTypeOnly );
        set => SetProperty( value );
    }

    public bool KeepNarrativeOnSinglePage
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }

    /// <summary>
    /// Defaults to 3 per row, against 2 in LargeImagesSection and 0 in SummarySection; no range
    /// check is applied.
    /// </summary>
    public int ImagesPerRow
    {
        get => GetProperty( 3 );
        set => SetProperty( value );
    }

    public bool IncludeImageDescriptions
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }

    public bool PrintInspectorNotes
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }

    /// <summary>
    /// The italics and color settings are stored independently of PrintInspectorNotes, which
    /// defaults to false.
    /// </summary>
    public bool InspectorNotesInItalics
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }

    public ColorInfo InspectorNotesColorInfo
    {
        // Falls back to ColorInfo.Orange whenever no color is stored.
        get => GetProperty<ColorInfo>() ?? ColorInfo.Orange;
        set => SetProperty(value);
    }

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<NarrativesSection>( manager )
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection()
        {
            return new NarrativesSection();
        }
    }
}
