/*
 * Builds the list of section generators available to one print configuration: nine built-in
 * section kinds in a fixed order, then one document generator for each global document, each
 * library document and each report document. Consumers see the list read-only, and generators are
 * added through the wrapped Items collection only during construction.
 */
using Serilog;

using System.Collections.ObjectModel;

namespace TorraRa.Model.Printing;


public class ReportSectionGeneratorManager
    : ReadOnlyObservableCollection<ReportSectionGenerator>
{
    public ReportSectionGeneratorManager(PrintConfiguration printConfiguration)
        : base(new ObservableCollection<ReportSectionGenerator>())
    {
        PrintConfiguration = printConfiguration;
        // Context comes from the configuration's owning collection, so a configuration not yet in
        // a collection gets a null Report and Library and only global document generators. A
        // Report context also supplies Library through Report.Library.
        Report = PrintConfiguration.Context as Report;
        Library = (PrintConfiguration.Context as Library) ?? Report?.Library;

        // PrintConfiguration must be assigned first, because every generator constructor reads its
        // ReportSections.
        InitializeGenerators();
    }

    public PrintConfiguration PrintConfiguration { get; }
    public Library? Library { get; }
    public Report? Report { get; }

    private void InitializeGenerators()
    {
        Items.AddMany(
            [
                new CoverPageSection.Generator(this), 
                new TableOfContentsSection.Generator(this), 
                new LicensesAffiliationsCertificationsSection.Generator(this), 
                new GeneralInfoSection.Generator(this), 
                new SummarySection.Generator(this), 
                new NarrativesSection.Generator(this), 
                new EstimateSection.Generator(this), 
                new ProposalSection.Generator(this), 
                new LargeImagesSection.Generator(this)]
            );


        // Global document sections

        foreach(var document in BriroZo.Core.Settings.JsonPersistedFile<GlobalDocuments>.Shared.Items)
        {
            var ds = new DocumentSection.Generator(this, document);
            Items.Add(ds);
        }

        // Library document sections

        if(Library is not null)
        {
            foreach(var document in Library.Documents)
            {
                var ds = new DocumentSection.Generator(this, document);
                Items.Add(ds);
            }
        }

        // Report document sections

        if(Report is not null)
        {
            foreach(var document in Report.Documents)
            {
                var ds = new DocumentSection.Generator(this, document);
                Items.Add(ds);
            }
        }
    }
}
