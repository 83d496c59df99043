/*
 * Persists a summary section that filters narratives by type and chooses how they print. Unlike
 * the other built-ins, its Generator sets SupportsMultiple, so a configuration can hold several
 * summaries with different headings and type sets.
 */
using BriroZo.Core.Json;
using BriroZo.Core;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "summary" )]
public sealed class SummarySection : ReportSectionInfo
{
    public static readonly string DefaultDisplayName = "Summary";

    /// <summary>
    /// The comparison ignores case, so Heading "SUMMARY" shows "Summary" and "Safety Items" shows
    /// "Summary: Safety Items"; an unset heading reads as the default and shows "Summary".
    /// </summary>
    public override string DisplayName => string.Equals( Heading, DefaultDisplayName, StringComparison.OrdinalIgnoreCase )
                                              ? DefaultDisplayName
                                              : "Summary: " + Heading;

    public string Heading
    {
        get => GetProperty<string>() ?? DefaultDisplayName;
        set
        {
            if (SetProperty( value.TrimToNull() ))
            {
                NotifyPropertyChanged( nameof( DisplayName ) );
            }
        }
    }

    public string? Description
    {
        get => GetProperty<string?>();
        set => SetProperty( value.TrimToNull() );
    }

    /// <summary>
    /// A get-only set compared ignoring case, so "Roof" and "roof" are one entry; edits to it
    /// bypass SetProperty and raise no notification from this class.
    /// </summary>
    public HashSet< string > NarrativeTypes { get; } = new( StringComparer.OrdinalIgnoreCase );

    public NarrativeTextStyle NarrativeTextStyle
    {
        get => GetProperty( NarrativeTextStyle.Summary );
        set => SetProperty( value );
    }

    public NarrativeColorStyle NarrativeColorStyle
    {
        get => GetProperty( NarrativeColorStyle.NarrativeTypeOnly );
        set => SetProperty( value );
    }

    /// <summary>
    /// Defaults to 0 images per row, and descriptions default to off.
    /// </summary>
    public int ImagesPerRow
    {
        get => GetProperty( 0 );
        set => SetProperty( value );
    }

    public bool IncludeImageDescriptions
    {
        get => GetProperty( false );
        set => SetProperty( value );
    }

    public bool CapitalizeNarrativeTypeNames
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<SummarySection>( manager )
    {
        public override string DisplayName => DefaultDisplayName;

        /// <summary>
        /// Keeps CanAdd true however many summaries are already included.
        /// </summary>
        public override bool SupportsMultiple => true;

        protected override ReportSectionInfo GenerateSection()
        {
            return new SummarySection();
        }
    }
}
