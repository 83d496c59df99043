/*
 * Builds the whole MigraDoc document from a PrintConfiguration. The constructor first sets up the
 * page template and styles. It then walks the configured sections in order, creating a builder for
 * each and calling Build, and every builder writes into the shared Document. A single
 * NarrativesViewModel grouped by type is shared by the summary, narratives, estimate, proposal and
 * large-image builders. The table of contents builder is created before any section is built, so
 * section builders can add entries to it. The class also holds the demo-mode text scrambling.
 */
using System;
using TorraRa.Core.Licensing;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;
using MigraDoc.DocumentObjectModel;
using TorraRa.Model;
using System.Linq;
using Document = MigraDoc.DocumentObjectModel.Document;


namespace TorraRa.Printing
{
    public class ReportBuilder
    {
        // Just for demo "pirate protection"
        private static readonly Random random = new((int)DateTime.Now.Ticks);
        private static readonly string replacementString = "[demo mode]";

        public ReportBuilder(PrintConfiguration printConfiguration)
        {
            // Context must be a Report, or this cast throws InvalidCastException.
            Report = (Report)printConfiguration.Context;
            PrintConfiguration = printConfiguration;
            Document = new Document();
            // The order matters: Document must exist before the template clones its default page
            // setup, and Styles needs the template.
            PageSetupTemplate = GetPageSetupTemplate();
            Styles = new(Document, PageSetupTemplate, printConfiguration);
            var narrativesViewModel = new NarrativesViewModel(Report, groupByType: true);
            // Only the first TableOfContentsSection is used, and this is null when there is none;
            // every TableOfContentsSection case below builds this same builder.
            TableOfContentsBuilder = printConfiguration.ReportSections.OfType<TableOfContentsSection>()
                .FirstOrDefault() is { } tocs ? new TableOfContentsSectionBuilder(this, tocs) : null;

            foreach (var section in printConfiguration.ReportSections)
            {
                // Section types that match no case are skipped silently.
                switch (section)
                {
                    case CoverPageSection coverPage:
                        new CoverPageSectionBuilder(this, coverPage).Build();
                        break;
                    case TableOfContentsSection:
                        TableOfContentsBuilder?.Build();
                        break;
                    case GeneralInfoSection generalInfo:
                        new GeneralInfoSectionBuilder(this, generalInfo).Build();
                        break;
                    case LicensesAffiliationsCertificationsSection creds:
                        new LicensesAffiliationsCertificationsSectionBuilder(this, creds).Build();
                        break;
                    case SummarySection summary:
                        new SummarySectionBuilder(this, narrativesViewModel, summary).Build();
                        break;
                    case NarrativesSection narratives:
                        new NarrativesSectionBuilder(this, narrativesViewModel, narratives).Build();
                        break;
                    case EstimateSection estimate:
                        new EstimateSectionBuilder(this, narrativesViewModel, estimate).Build();
                        break;
                    case ProposalSection proposal:
                        new ProposalSectionBuilder(this, narrativesViewModel, proposal).Build();
                        break;
                    case LargeImagesSection images:
                        new LargeImagesSectionBuilder(this, narrativesViewModel, images).Build();
                        break;
                    case DocumentSection documentSection:
                        new DocumentSectionBuilder(this, documentSection).Build();
                        break;
                }
            }
        }

        public Report Report { get; }

        public PrintConfiguration PrintConfiguration { get; }

        public Document Document { get; }

        public ReportStyles Styles { get; }

        public TableOfContentsSectionBuilder TableOfContentsBuilder { get; }

        public int ImagePPI = 150;

        private PageSetup PageSetupTemplate { get; }

        private PageSetup GetPageSetupTemplate()
        {
            // Cloning keeps the document's default page setup unchanged; sizes and margins are
            // read in inches.
            var pageSetup = Document.DefaultPageSetup.Clone();
            pageSetup.PageWidth = Unit.FromInch(PrintConfiguration.FormatOptions.PageSize.Width);
            pageSetup.PageHeight = Unit.FromInch(PrintConfiguration.FormatOptions.PageSize.Height);
            pageSetup.LeftMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Left);
            pageSetup.RightMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Right);
            pageSetup.TopMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Top);
            pageSetup.BottomMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Bottom);
            
            return pageSetup;
        }

        public Section CreateConfiguredSection(bool addToDocument = true)
        {
            var section = new Section();
            // Each section gets its own clone, so changing one section's page setup leaves the
            // template and other sections alone; with addToDocument false the section is returned
            // detached.
            section.PageSetup = PageSetupTemplate.Clone();
            if (addToDocument)
            {
                Document.Sections.Add(section);
            }

            return section;
        }

        public static string PrepForDemo(string text)
        {
            // text must be non-null. Splitting on '.' and joining with '.' restores every period,
            // including the empty segment after a trailing one.
            var strings = text.Split('.');
            var results = strings.Select(s =>
            {
                if (s.Length > replacementString.Length)
                {
                    // Only segments longer than the 11-character marker change. The window start
                    // is in [0, length−11), so a 20-character segment gets the marker at offsets 0
                    // to 8, and its length stays 20 because exactly 11 characters are replaced.
                    var replacementStart = random.Next(s.Length - replacementString.Length);
                    var replacementEnd = replacementStart + replacementString.Length;
                    return s.Substring(0, replacementStart) + replacementString + s.Substring(replacementEnd);
                }
                else
                    return s;

            });
            return string.Join(".", results);
        }
    }
}
