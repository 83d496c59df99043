/*
 * Persists the table-of-contents section: a heading that also serves as its display name, and a
 * depth setting that defaults to 2 with no range check. The Generator allows one per
 * configuration.
 */
using BriroZo.Core.Json;
using BriroZo.Core;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "tableOfContents" )]
public sealed class TableOfContentsSection : ReportSectionInfo
{
    public static readonly string DefaultDisplayName = "Table of Contents";

    public override string DisplayName => Heading;

    public string Heading
    {
        get => GetProperty<string>() ?? DefaultDisplayName;
        set
        {
            // DisplayName is raised with the heading because it returns Heading.
            if (SetProperty( value.TrimToNull() ))
            {
                NotifyPropertyChanged( nameof( DisplayName ) );
            }
        }
    }

    public int TocDepth
    {
        get => GetProperty( 2 );
        set => SetProperty( value );
    }

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<TableOfContentsSection>( manager )
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection()
        {
            return new TableOfContentsSection();
        }
    }
}
