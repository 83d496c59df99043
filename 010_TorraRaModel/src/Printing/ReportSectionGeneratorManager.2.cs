/*
 * Builds, once in its constructor, the read-only list of generators a print configuration offers.
 * It derives the Report and Library from the configuration's Context. It then adds the seven
 * built-in section generators in a fixed order, followed by one DocumentSection generator per
 * global, library and report document.
 */
using BriroZo.Core;
using System.Collections.ObjectModel;

namespace TorraRa.Model.Printing;

public class ReportSectionGeneratorManager : ReadOnlyObservableCollection<ReportSectionGenerator>
{
    public ReportSectionGeneratorManager( PrintConfiguration printConfiguration )
        : base( new ObservableCollection<ReportSectionGenerator>() )
    {
        PrintConfiguration = printConfiguration;

        // When Context is a Report, Library comes from that report; when it is a Library, Report
        // stays null. A configuration with no Context gets neither, leaving only the built-ins and
        // global documents.
        Report = PrintConfiguration.Context as Report;
        Library = PrintConfiguration.Context as Library
            ?? Report?.Library;

        InitializeGenerators();
    }

    public PrintConfiguration PrintConfiguration { get; }
    public Library? Library { get; }
    public Report? Report { get; }

    private void InitializeGenerators()
    {
        // Items is the wrapped ObservableCollection, so these additions reach listeners of this
        // read-only view, and the list keeps the order given here.
        Items.AddMany( [
            new CoverPageSection.Generator( this ),
            new TableOfContentsSection.Generator( this ),
            new LicensesAffiliationsCertificationsSection.Generator( this ),
            new GeneralInfoSection.Generator( this ),
            new SummarySection.Generator( this ),
            new NarrativesSection.Generator( this ),
            new LargeImagesSection.Generator( this )
        ] );

        // Global documents — always available
        foreach (var doc in BriroZo.Core.Settings.JsonPersistedFile<GlobalDocuments>.Shared.Items)
        {
            var generator = new DocumentSection.Generator( this, doc );
            Items.Add( generator );
        }

        // Library-specific documents
        if (Library is not null)
        {
            foreach (var doc in Library.Documents)
            {
                var generator = new DocumentSection.Generator( this, doc );
                Items.Add( generator );
            }
        }

        // Report-specific documents
        if (Report is not null)
        {
            foreach (var doc in Report.Documents)
            {
                var generator = new DocumentSection.Generator( this, doc );
                Items.Add( generator );
            }
        }
    }
}
