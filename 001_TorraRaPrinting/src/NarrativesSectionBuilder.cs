/*
 * Builds the narratives section. It starts with an optional legend of the narrative types in use,
 * then walks the shared NarrativesViewModel in order, turning each item into a TOC category
 * heading, a leaf category title or a narrative. Every formatting choice comes from the
 * NarrativesSection settings, passed to the base class through the property overrides so that
 * AddNarrative follows them. Each TOC category also gets a hidden paragraph that carries its PDF
 * outline level and bookmark. When the report has a table of contents builder, the category is
 * registered there too. Category information and inspector notes follow each category heading.
 */
using System.Collections.ObjectModel;
using MigraDoc.DocumentObjectModel;
using TorraRa.Printing.ViewModel;
using TorraRa.Core.Licensing;
using BriroZo.Core.Media;
using TorraRa.Model;
using TorraRa.Model.Printing;


namespace TorraRa.Printing
{
    /// <summary>
    /// Each override below forwards one NarrativesSection setting, so the base AddNarrative obeys
    /// this section's configuration.
    /// </summary>
    public class NarrativesSectionBuilder: NarrativeSectionBuilderBase
    {
        public NarrativesSectionBuilder(ReportBuilder ReportBuilder, 
            NarrativesViewModel NarrativesViewModel, NarrativesSection SectionInfo) : base(ReportBuilder)
        {
            this.NarrativesViewModel = NarrativesViewModel;
            this.SectionInfo = SectionInfo;
        }

        private NarrativesViewModel NarrativesViewModel { get; }
        private NarrativesSection SectionInfo { get; }

        protected override NarrativeTextStyle NarrativeTextStyle => SectionInfo.NarrativeTextStyle;
        protected override NarrativeColorStyle NarrativeColorStyle => SectionInfo.NarrativeColorStyle;
        protected override NarrativePageBreakStyle PageBreakStyle => SectionInfo.PageBreakStyle;
        protected override bool PrintNarrativeTypesInUppercase => SectionInfo.PrintNarrativeTypesInUppercase;
        protected override int ImagesPerRow => SectionInfo.ImagesPerRow;
        protected override bool IncludeImageDescriptions => SectionInfo.IncludeImageDescriptions;
        protected override bool PrintNotes => SectionInfo.PrintNotes;
        protected override bool PrintNotesInItalics => SectionInfo.PrintNotesInItalics;
        protected override ColorInfo NotesColorInfo => SectionInfo.NotesColorInfo;

        /// <summary>
        /// hierarchyLevel plus one is cast to the enum's underlying value, and anything above 7
        /// becomes BodyText; a TOC depth of 0 arrives here as 1 and maps to value 2.
        /// </summary>
        private static OutlineLevel OutlineLevelForHierarchyLevel(int hierarchyLevel) => 
            hierarchyLevel > 7 ? OutlineLevel.BodyText : (OutlineLevel)hierarchyLevel + 1;

        public override void Build()
        {
            // The legend lists only the narrative types the view-model's type manager reports as
            // used.
            if (SectionInfo.PrintNarrativeTypeLegend)
            {
                AddNarrativeTypeLegend(NarrativesViewModel.NarrativeTypeManager.UsedNarrativeTypes, SectionInfo);
            }

            AddNarratives();
        }

        private void AddNarrativeTypeLegend(ReadOnlyCollection<NarrativeType> narrativeTypes, NarrativesSection narrativesSection)
        {
            AddSectionHeader("Explanation of Narrative Types");
            foreach (var type in narrativeTypes)
            {
                var paragraph = Section.AddParagraph(ReportBuilder.Styles.Normal);
                // This makes a hanging indent: the bullet sits at the margin, the tab stop at
                // 0.25in puts the name after it, and wrapped lines align with the name.
                var indent = Unit.FromInch(0.25);
                paragraph.Format.LeftIndent = indent;
                paragraph.Format.FirstLineIndent = -indent;
                paragraph.Format.AddTabStop(indent);
                var typeName = narrativesSection.PrintNarrativeTypesInUppercase ? type.Name.ToUpper() : type.Name;
                var typeNameText = paragraph.AddFormattedText("●\t" + typeName, TextFormat.Bold);
                // The description starts on a new line inside the same paragraph, so the hanging
                // indent also applies to it.
                var explanationText = paragraph.AddFormattedText("\n" + type.Description);
                var color = type.ColorInfo.ToMigraDocColor();

                // This mirrors the narrative colouring rule: the type name alone, the name and its
                // description, or neither.
                switch (narrativesSection.NarrativeColorStyle)
                {
                    case Model.Printing.NarrativeColorStyle.NarrativeTypeOnly:
                        typeNameText.Color = color;
                        break;
                    case Model.Printing.NarrativeColorStyle.FullText:
                        typeNameText.Color = color;
                        explanationText.Color = color;
                        break;
                    case Model.Printing.NarrativeColorStyle.None:
                        break;
                }
            }
            // Extra space after the last legend entry separates it from the Narratives header that
            // follows.
            Section.LastParagraph.Format.SpaceAfter = Unit.FromInch(0.5);
        }

        private void AddNarratives()
        {
            AddSectionHeader("Narratives");
            foreach (var item in NarrativesViewModel)
            {
                // TocCategoryViewModel must be tested before CategoryViewModel, because it is
                // passed where a CategoryViewModel is expected and would otherwise match the
                // broader branch; items matching neither are skipped.
                if (item is NarrativesViewModel.TocCategoryViewModel tocCategoryViewModel)
                {
                    AddTocCategory(tocCategoryViewModel, SectionInfo);
                }
                else if (item is NarrativesViewModel.CategoryViewModel categoryViewModel)                    
                {
                    AddCategory(categoryViewModel, SectionInfo);
                }
                else if (item is NarrativesViewModel.NarrativeViewModel narrativeViewModel)
                {
                    AddNarrative(narrativeViewModel);
                }
            }
        }

        private void AddTocCategory(NarrativesViewModel.TocCategoryViewModel tocCategoryViewModel, NarrativesSection narrativesSection)
        {
            // A template name is shown only when TrimToNull returns non-null; the combined name
            // then feeds the outline, bookmark and TOC entry.
            var templateName = tocCategoryViewModel.Category.TemplateName.TrimToNull();
            var categoryName = (templateName != null) ? tocCategoryViewModel.Category.Name + " - " + templateName : tocCategoryViewModel.Category.Name;
            // A hidden paragraph carries the outline level and bookmark, separate from the visible
            // heading, so the outline text can differ from the styled heading.
            var pdfParagraph = Section.AddParagraph(categoryName, ReportBuilder.Styles.Hidden);
            var chapterOutlineDepth = tocCategoryViewModel.TocDepth + 1;
            pdfParagraph.Format.OutlineLevel = OutlineLevelForHierarchyLevel(chapterOutlineDepth);
            pdfParagraph.AddBookmark(categoryName);
            // Root categories (depth 0) get no location text in the TOC entry.
            var locationText = tocCategoryViewModel.TocDepth > 0 ? tocCategoryViewModel.TocLocation : null;
            ReportBuilder.TableOfContentsBuilder?.AddTOCEntry(categoryName, chapterOutlineDepth, locationText);
            var headerStyle = tocCategoryViewModel.TocDepth == 0 ? ReportBuilder.Styles.RootCategory : ReportBuilder.Styles.SubCategory;
            var chapterParagraph = Section.AddParagraph(headerStyle);

            if (tocCategoryViewModel.TocDepth == 0)
            {
                // A root heading is the dark-red name, the optional template name, then a tab and
                // "Section" with the TOC location.
                chapterParagraph.AddFormattedText(tocCategoryViewModel.Category.Name).Color = Colors.DarkRed;
                if (templateName != null)
                {
                    chapterParagraph.AddText(" ");
                    var templateNameText = chapterParagraph.AddFormattedText(" - " + templateName);
                    templateNameText.Font.Bold = false;
                    // The template name is unbolded at 80% of the heading style size, so a 20pt
                    // root style gives 16pt.
                    templateNameText.Font.Size = headerStyle.ParagraphFormat.Font.Size * 0.8;
                }
                chapterParagraph.AddText("\t"); // tab
                chapterParagraph.AddText("Section " + tocCategoryViewModel.TocLocation);
            }
            else
            {
                var chapterHeadingText = tocCategoryViewModel.TocLocation + " " + tocCategoryViewModel.Category.Name;
                chapterParagraph.AddText(chapterHeadingText);
            }
            // When the setting is on, a page break comes before every root category except the
            // first (Index 0), so the first one does not start with an empty page.
            chapterParagraph.Format.PageBreakBefore =
                narrativesSection.PageBreakBeforeRootCategories && tocCategoryViewModel.TocDepth == 0 && tocCategoryViewModel.Index != 0;
            if (tocCategoryViewModel.TocDepth == 0 && tocCategoryViewModel.Index == 0)
            {
                // reduce space before first root category heading
                chapterParagraph.Format.SpaceBefore = Unit.FromPoint(0);
            }
            AddCategoryInformationAndNotes(tocCategoryViewModel, narrativesSection);
        }

        private void AddCategory(NarrativesViewModel.CategoryViewModel categoryViewModel, 
            NarrativesSection narrativesSection)
        {
            // A leaf category is only a styled title, with no outline, bookmark or TOC entry.
            Section.AddParagraph(categoryViewModel.Title, ReportBuilder.Styles.LeafCategory);
            AddCategoryInformationAndNotes(categoryViewModel, narrativesSection);
        }

        private void AddCategoryInformationAndNotes(NarrativesViewModel.CategoryViewModel categoryViewModel,
            NarrativesSection narrativesSection)
        {
            Category category = categoryViewModel.Category;
            if (narrativesSection.PrintCategoryInformation)
            {
                // Information prints only when the setting is on and the text is non-null; in demo
                // mode it is scrambled the same way as narrative text.
                var information = category.Information;
                if (information != null)
                {
                    // for licensing purposes only - not a hack!
                    var otherText = LicensingManager.IsDemo
                        ? ReportBuilder.PrepForDemo(information)
                        : information;
                    Section.AddParagraph(otherText, ReportBuilder.Styles.Information);
                }
            }
            if (narrativesSection.PrintNotes)
            {
                var notes = category.Notes;
                if (notes != null)
                {
                    var paragraph = Section.AddParagraph(ReportBuilder.Styles.Narrative);
                    var color = narrativesSection.NotesColorInfo?.ToMigraDocColor();
                    if (color is not null)
                    {
                        paragraph.Format.Font.Color = color.Value;
                    }

                    paragraph.Format.Font.Italic = narrativesSection.PrintNotesInItalics;
                    // Category notes are labelled "Inspector Notes", while narrative notes in the
                    // base class are labelled "Field Notes".
                    paragraph.AddFormattedText("Inspector Notes: ").Bold = true;
                    paragraph.AddText(notes);
                }
            }
        }
    }
}
