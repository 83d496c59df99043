/*
 * Builds the whole report document inside the constructor. It first sets up a page template from
 * the configured size and margins, the report styles, one narratives view model shared by the
 * narrative-based sections and an optional table-of-contents builder. It then runs a builder for
 * each configured section in list order. The TOC builder exists before the loop, so other builders
 * can add entries to it whether or not its own Build has run yet. The class also offers a
 * per-section page setup factory and the demo-mode text scrambler used by section builders.
 */
using System.Runtime.CompilerServices;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using BriroZo.Core.Media;
using BriroZo.Printing;
using TorraRa.Core.Licensing;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;
using Image = MigraDoc.DocumentObjectModel.Shapes.Image;

namespace TorraRa.Printing;

public class ReportBuilder {
    public ReportBuilder(PrintConfiguration printConfiguration) {
        // The configuration context must be a Report; any other type makes this cast throw.
        Report = (Report)printConfiguration.Context;
        PrintConfiguration = printConfiguration;
        Document = new Document();

        // The template has to exist before the styles, which take it as input.
        // GetPageSetupTemplate in turn reads PrintConfiguration and Document, which are assigned
        // above.
        PageSetupTemplate = GetPageSetupTemplate();
        Styles = new ReportStyles(Document, PageSetupTemplate, printConfiguration);

        // A single view model feeds the summary, narratives and large image sections, so all three
        // see the same data.
        NarrativesViewModel narrativesViewModel = new(Report, true);
        
        // Only the first table-of-contents section in the list gets a builder; each
        // TableOfContentsSection case in the loop calls Build on that same builder.
        TableOfContentsSection? tocSection = printConfiguration.ReportSections.OfType<TableOfContentsSection>().FirstOrDefault();
        TableOfContentsBuilder = tocSection is not null ? new TableOfContentsSectionBuilder(this, tocSection) : null;
            
        foreach(ReportSectionInfo reportSectionInfo in printConfiguration.ReportSections) {
            // Section types not matched here are skipped without output.
            switch(reportSectionInfo) {
                case CoverPageSection coverPageSection:
                    new CoverPageSectionBuilder(this, coverPageSection).Build();
                    break;
                case TableOfContentsSection:
                    TableOfContentsBuilder?.Build();
                    break;
                case GeneralInfoSection generalInfoSection:
                    new GeneralInfoSectionBuilder(this, generalInfoSection).Build();
                    break;
                case LicensesAffiliationsCertificationsSection licensesAffiliationsCertificationsSection:
                    new LicensesAffiliationsCertificationsSectionBuilder(this, licensesAffiliationsCertificationsSection).Build();
                    break;
                case SummarySection summarySection:
                    new SummarySectionBuilder(this, narrativesViewModel, summarySection).Build();
                    break;
                case NarrativesSection narrativesSection:
                    new NarrativesSectionBuilder(this, narrativesViewModel, narrativesSection).Build();
                    break;
                case LargeImagesSection largeImagesSection:
                    new LargeImagesSectionBuilder(this, narrativesViewModel, largeImagesSection).Build();
                    break;
                case DocumentSection documentSection:
                    new DocumentSectionBuilder(this, documentSection).Build();
                    break;
            }
        }
    }

    public Report Report {
        get;
    }
    public PrintConfiguration PrintConfiguration {
        get;
    }
    public Document Document {
        get;
    }
    public ReportStyles Styles {
        get;
    }
    public TableOfContentsSectionBuilder? TableOfContentsBuilder {
        get;
    }
    
    public int ImagePPI = 150;
    
    private PageSetup PageSetupTemplate {
        get;
    }

    private PageSetup GetPageSetupTemplate() {
        // Cloning keeps the document's default page setup unchanged while the template gets the
        // configured size and margins.
        PageSetup templateSetup = Document.DefaultPageSetup.Clone();
        templateSetup.PageWidth = Unit.FromInch(PrintConfiguration.FormatOptions.PageSize.Width);
        templateSetup.PageHeight = Unit.FromInch(PrintConfiguration.FormatOptions.PageSize.Height);

        templateSetup.LeftMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Left);
        templateSetup.RightMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Right);
        templateSetup.TopMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Top);
        templateSetup.BottomMargin = Unit.FromInch(PrintConfiguration.FormatOptions.PageMargins.Bottom);

        return templateSetup;
    }

    /// <summary>
    /// Each section gets its own clone of the template, so page setup changes in one section don't
    /// reach others. Passing false leaves adding the section to the caller.
    /// </summary>
    public Section CreateConfiguredSection(bool addToDocument = true) {
        Section section = new();
        section.PageSetup = PageSetupTemplate.Clone();

        if(addToDocument)
            Document.Sections.Add(section);

        return section;
    }

    private static readonly Random random = new((int)DateTime.Now.Ticks);

    private static readonly string replacementString = "[demo mode]";

    /// <summary>
    /// Splits the text at every '.', overwrites a randomly placed span of each sentence longer than
    /// "[demo mode]" (11 characters) with that marker, and rejoins the pieces with '.'. Sentence
    /// lengths are unchanged, and sentences of 11 characters or fewer are kept as they are.
    /// </summary>
    public static string PrepForDemo(string text) {
        IEnumerable<string> modifiedSentences = text.Split('.').Select(s => {
            if(s.Length > replacementString.Length) {
                // Next's bound is exclusive: for a 20-character sentence the start lies in 0..8,
                // so the marker ends by index 19 and the sentence's last character always
                // survives.
                int index = random.Next(s.Length - replacementString.Length);
                int indexEnd = index + replacementString.Length;

                return s.Substring(0, index) + replacementString + s.Substring(indexEnd);
            } else
                return s;
        });

        return string.Join(".", modifiedSentences);
    }
}
