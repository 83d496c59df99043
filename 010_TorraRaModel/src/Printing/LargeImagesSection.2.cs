/*
 * Persists the large-images section: a heading that doubles as the display name, an images-per-row
 * count defaulting to 2, and whether image descriptions print, which is on by default. The
 * Generator allows a single instance per configuration.
 */
using BriroZo.Core.Json;
using BriroZo.Core;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "largeImages" )]
public sealed class LargeImagesSection : ReportSectionInfo
{
    public static readonly string DefaultDisplayName = "Large Images";

    public override string DisplayName => Heading;

    public string Heading
    {
        get => GetProperty<string>() ?? DefaultDisplayName;
        set
        {
            // Raising DisplayName keeps anything bound to it in step with the heading.
            if (SetProperty( value.TrimToNull() ))
            {
                NotifyPropertyChanged( nameof( DisplayName ) );
            }
        }
    }

    /// <summary>
    /// No range check is applied, so zero or negative counts are stored as given.
    /// </summary>
    public int ImagesPerRow
    {
        get => GetProperty( 2 );
        set => SetProperty( value );
    }

    public bool IncludeImageDescriptions
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<LargeImagesSection>( manager )
    {

        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection()
        {
            return new LargeImagesSection();
        }
    }
}
