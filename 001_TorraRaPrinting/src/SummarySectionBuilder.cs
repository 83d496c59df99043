/*
 * Builds the summary section, which lists the report's narratives filtered to the narrative types
 * chosen in the section settings. The overridden properties pass that section's text, color,
 * page-break, capitalization and image settings to the shared narrative base class, whose
 * AddNarrative renders each narrative. A static helper lets callers find, before building, the
 * summary sections that would have no matching narratives.
 */
using BriroZo.Printing;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;

namespace TorraRa.Printing;

public class SummarySectionBuilder : NarrativeSectionBuilderBase
{
    private readonly NarrativesViewModel NarrativesViewModel;
    private readonly Model.Printing.SummarySection SectionInfo;

    public SummarySectionBuilder(ReportBuilder ReportBuilder, NarrativesViewModel NarrativesViewModel, Model.Printing.SummarySection SectionInfo) : base(ReportBuilder)
    {
        this.NarrativesViewModel = NarrativesViewModel;
        this.SectionInfo = SectionInfo;
    }

    protected override Model.Printing.NarrativeTextStyle NarrativeTextStyle => SectionInfo.NarrativeTextStyle;
    protected override Model.Printing.NarrativeColorStyle NarrativeColorStyle => SectionInfo.NarrativeColorStyle;
    protected override NarrativePageBreakStyle PageBreakStyle => SectionInfo.PageBreakStyle;
    protected override bool PrintNarrativeTypesInUppercase => SectionInfo.CapitalizeNarrativeTypeNames;
    protected override int ImagesPerRow => SectionInfo.ImagesPerRow;
    protected override bool IncludeImageDescriptions => SectionInfo.IncludeImageDescriptions;

    public static IReadOnlyList<SummarySection> GetEmptySummarySections(PrintConfiguration printConfiguration)
    {
        // Only a Report context has narratives to summarize, so any other context yields an empty
        // list. A configuration with no summary sections also returns early, without building the
        // view model.
        if (printConfiguration.Context is not Report report) return [];

        var summarySections = printConfiguration.ReportSections.OfType<SummarySection>().ToList();
        if (summarySections.Count == 0) return [];

        var reportNarrativesViewModel = new NarrativesViewModel(report, true);

        // Applies the same Summarized filter that Build uses to choose its no-match message,
        // keeping only sections for which it returns nothing.
        return summarySections
            .Where(section => reportNarrativesViewModel.Summarized(section.NarrativeTypes).Count == 0)
            .ToList();
    }

    public override void Build()
    {
        AddSectionHeader(SectionInfo.Heading);

        if (SectionInfo.Description != null)
            Section.AddParagraph(SectionInfo.Description, ReportBuilder.Styles.Information);

        var narrativeTypes = SectionInfo.NarrativeTypes;
        // An empty type list gets its own message before any filtering is attempted.
        if (narrativeTypes.Count == 0)
        {
            Section.AddParagraph("You have not specified any narrative types for the summary report.", ReportBuilder.Styles.Normal);
        }
        else
        {
            var summaryNarratives = NarrativesViewModel.Summarized(narrativeTypes);
            if (summaryNarratives.Count == 0)
            {
                Section.AddParagraph("No narratives match the specified narrative types for the summary report", ReportBuilder.Styles.Normal);
            }
            else
            {
                // Items keep the order Summarized returns: categories print as bold titles and
                // narratives go through the base class, while any other item type is skipped.
                foreach (var narrative in summaryNarratives)
                {
                    if (narrative is NarrativesViewModel.CategoryViewModel leafCategoryViewModel)
                        AddCategory(leafCategoryViewModel);
                    else if (narrative is NarrativesViewModel.NarrativeViewModel narrativeViewModel)
                        AddNarrative(narrativeViewModel);
                }
            }
        }
    }

    private void AddCategory(NarrativesViewModel.CategoryViewModel leafCategoryViewModel)
    {
        Section.AddParagraph(leafCategoryViewModel.Title, ReportBuilder.Styles.LeafCategory);
    }
}
