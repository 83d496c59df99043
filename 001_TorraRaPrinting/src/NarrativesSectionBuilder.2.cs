/*
 * Lays out the narratives part of a printed report in a MigraDoc section. It can start with a
 * legend of the narrative types in use, then walks the shared narratives view model in order,
 * turning each item into a table-of-contents category heading, a leaf category line or a narrative
 * paragraph. Categories may be followed by category information and inspector notes, and
 * narratives by notes and a grid of annotated images. Every layout choice is read from the
 * NarrativesSection options as each element is built. An empty view model adds nothing to the
 * document.
 */
using System.Collections.ObjectModel;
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
using ParagraphAlignment = MigraDoc.DocumentObjectModel.ParagraphAlignment;
using Style = MigraDoc.DocumentObjectModel.Style;
using Table = MigraDoc.DocumentObjectModel.Tables.Table;

namespace TorraRa.Printing;

public class NarrativesSectionBuilder : SectionBuilder {
    private readonly NarrativesViewModel narrativesViewModel;
    private readonly NarrativesSection sectionInfo;

    public NarrativesSectionBuilder(ReportBuilder ReportBuilder, NarrativesViewModel NarrativesViewModel, NarrativesSection SectionInfo)
         : base(ReportBuilder, true, false) {
        this.narrativesViewModel = NarrativesViewModel;
        this.sectionInfo = SectionInfo;

    }

    /// <summary>
    /// Maps a category's TOC depth to a PDF outline level by casting the depth to the enum and
    /// adding one, so depth 0 gives Level1 and depth 7 gives Level8; depth 8 or more falls back to
    /// BodyText and stays out of the outline.
    /// </summary>
    private static OutlineLevel OutlineLevelForHierarchyLevel(int hierarchyLevel) {
        return hierarchyLevel <= 7 ? (OutlineLevel)hierarchyLevel + 1 : OutlineLevel.BodyText;
    }

    public override void Build() {
        // Returning before the section is added means an empty narratives list leaves no section,
        // heading or blank page in the document.
        if(narrativesViewModel.Count == 0)
            return;

        // The section joins the document at the point where this builder runs, so its position
        // follows the order of the configured report sections.
        ReportBuilder.Document.Sections.Add(Section);

        // Only narrative types actually used by the report are listed, so the legend never
        // explains types that never appear.
        if(sectionInfo.PrintNarrativeTypeLegend)
            AddNarrativeTypeLegend(narrativesViewModel.NarrativeTypeManager.UsedNarrativeTypes, sectionInfo);

        AddNarratives();
    }

    private void AddNarrativeTypeLegend(ReadOnlyCollection<NarrativeType> narrativeTypes, NarrativesSection narrativesSection) {
        AddSectionHeader("Explanation of Narrative Types");
        foreach(NarrativeType narrativeType in narrativeTypes) {
            Paragraph? paragraph = Section.AddParagraph(ReportBuilder.Styles.Normal);
            // Hanging indent: the first line is pulled back to the margin, and the tab stop at the
            // same distance lines the type name up with the wrapped lines at 0.25 inch.
            Unit indent = Unit.FromInch(0.25);
            paragraph.Format.LeftIndent = indent;
            paragraph.Format.FirstLineIndent = -indent;
            paragraph.Format.AddTabStop(indent);

            string narrativeTypeName = narrativesSection.PrintNarrativeTypesInUppercase ? narrativeType.Name.ToUpper() : narrativeType.Name;

            FormattedText legendName = paragraph.AddFormattedText("●\t" + narrativeTypeName, TextFormat.Bold);
            FormattedText legendDescription = paragraph.AddFormattedText("\n" + narrativeType.Description);
            var legendColor = narrativeType.ColorInfo.ToMigraDocColor();
            // Only the bullet-and-name run, or that run plus the description, takes the type's
            // color; None keeps the style's color.
            switch(narrativesSection.NarrativeColorStyle) {
                case NarrativeColorStyle.Bullets:
                    legendName.Color = legendColor;
                    break;
                case NarrativeColorStyle.BulletsAndNarrative:
                    legendName.Color = legendColor;
                    legendDescription.Color = legendColor;
                    break;
                case NarrativeColorStyle.None:
                    break;
            }
        }

        // Half an inch below the last paragraph written separates the legend from the Narratives
        // heading that follows.
        Section.LastParagraph.Format.SpaceAfter = Unit.FromInch(0.5);
    }

    private void AddNarratives() {
        AddSectionHeader("Narratives");
        // Enumeration order of the view model is the print order; items that are none of the three
        // view model types produce no output.
        foreach(object viewModel in narrativesViewModel) {
            switch(viewModel) {
                case NarrativesViewModel.TocCategoryViewModel tocCategory:
                    AddTocCategory(tocCategory, sectionInfo);
                    break;
                case NarrativesViewModel.CategoryViewModel category:
                    AddCategory(category, sectionInfo);
                    break;
                case NarrativesViewModel.NarrativeViewModel narrative:
                    AddNarrative(narrative, sectionInfo);
                    break;
            }
        }
    }

    private void AddTocCategory(NarrativesViewModel.TocCategoryViewModel tocCategoryViewModel, NarrativesSection narrativesSection) {
        // The category name is used at once as the hidden paragraph text, the bookmark name and
        // the TOC entry text.
        string bookmarkName = tocCategoryViewModel.Category.Name;

        // This paragraph uses the Hidden style and carries the outline level and the bookmark, so
        // the PDF outline and the TOC have a target here while the visible heading is built
        // separately below.
        Paragraph bookmarkParagraph = Section.AddParagraph(bookmarkName, ReportBuilder.Styles.Hidden);
        bookmarkParagraph.Format.OutlineLevel = OutlineLevelForHierarchyLevel(tocCategoryViewModel.TocDepth);
        bookmarkParagraph.AddBookmark(bookmarkName, true);

        // With no table-of-contents section configured the builder is null and no entry is added.
        ReportBuilder.TableOfContentsBuilder?.AddTOCEntry(bookmarkName, tocCategoryViewModel.TocDepth);

        // Root categories (depth 0) print a dark red name, an optional template name, a tab and
        // "Section " plus the TOC location; deeper categories print the location followed by the
        // name as plain text.
        Style style = tocCategoryViewModel.TocDepth == 0 ? ReportBuilder.Styles.RootCategory : ReportBuilder.Styles.SubCategory;
        Paragraph paragraph = Section.AddParagraph(style);
        if(tocCategoryViewModel.TocDepth == 0) {
            FormattedText categoryText = paragraph.AddFormattedText(tocCategoryViewModel.Category.Name);
            categoryText.Color = Colors.DarkRed;
            string? templateName = tocCategoryViewModel.Category.TemplateName;
            if(templateName is not null && !string.IsNullOrEmpty(templateName)) {
                paragraph.AddText(" "); // must separate the format change with a space character
                // The template name is not bold and is shrunk to 80% of the style's font size, for
                // example 15 pt becomes 12 pt.
                FormattedText templateText = paragraph.AddFormattedText(" - " + templateName);
                templateText.Font.Bold = false;
                templateText.Font.Size = style.ParagraphFormat.Font.Size * 0.8;
            }

            paragraph.AddText("\t");
            paragraph.AddText("Section " + tocCategoryViewModel.TocLocation);
        } else {
            string tocText = tocCategoryViewModel.TocLocation + " " + tocCategoryViewModel.Category.Name;
            paragraph.AddText(tocText);
        }

        // A page break comes before each root category except the first (Index 0), so the first
        // root category follows the Narratives heading directly.
        paragraph.Format.PageBreakBefore =
            narrativesSection.PageBreakBeforeRootCategories &&
            tocCategoryViewModel.TocDepth == 0 &&
            tocCategoryViewModel.Index != 0;


        AddCategoryInformationAndNotes(tocCategoryViewModel, narrativesSection);
    }

    private void AddCategory(NarrativesViewModel.CategoryViewModel categoryViewModel, NarrativesSection narrativesSection) {
        Section.AddParagraph(categoryViewModel.Title, ReportBuilder.Styles.LeafCategory);
        AddCategoryInformationAndNotes(categoryViewModel, narrativesSection);
    }

    /// <summary>
    /// Shared by root and leaf categories: information is printed only when enabled and present,
    /// and inspector notes likewise. Notes get the configured color when one is set, italics as
    /// configured and a bold label.
    /// </summary>
    private void AddCategoryInformationAndNotes(NarrativesViewModel.CategoryViewModel categoryViewModel, NarrativesSection narrativesSection) {
        Category category = categoryViewModel.Category;

        if(narrativesSection.PrintCategoryInformation && category.Information is {} information) {
            // for the demo version we need to replace text to hide copyright material
            string info = LicensingManager.IsDemo ? ReportBuilder.PrepForDemo(information) : information;
            Section.AddParagraph(info, ReportBuilder.Styles.Information);
        }

        if(narrativesSection.PrintInspectorNotes && category.Notes is {} notes) {
            Paragraph paragraph = Section.AddParagraph(ReportBuilder.Styles.Narrative);
            if(narrativesSection.InspectorNotesColorInfo?.ToMigraDocColor() is {} fontColor) {
                paragraph.Format.Font.Color = fontColor;
            }

            paragraph.Format.Font.Italic = narrativesSection.InspectorNotesInItalics;

            paragraph.AddFormattedText("Inspector Notes: ").Bold = true;
            paragraph.AddText(notes);
        }
    }

    private void AddNarrative(NarrativesViewModel.NarrativeViewModel narrativeViewModel, NarrativesSection narrativesSection) {
        Narrative narrative = narrativeViewModel.Narrative;
        Color color = narrativeViewModel.NarrativeType.ColorInfo.ToMigraDocColor();
        // The location is followed by a tab, so the type name and the text start at the style's
        // tab stop.
        Paragraph paragraph = Section.AddParagraph(narrativeViewModel.Location + "\t", ReportBuilder.Styles.Narrative);
        string narrativeName = narrativesSection.PrintNarrativeTypesInUppercase ? narrative.NarrativeTypeName.ToUpper() : narrative.NarrativeTypeName;
        // Any text style other than FullText prints the summary; FullText prints the full text and
        // falls back to the summary when the full text is null.
        string narrativeText = narrativesSection.NarrativeTextStyle != NarrativeTextStyle.FullText ? narrative.Summary : narrative.FullText ?? narrative.Summary;

        // for the demo version we need to replace text to hide copyright material
        if(LicensingManager.IsDemo)
            narrativeText = ReportBuilder.PrepForDemo(narrativeText);

        FormattedText narrativeNameText = paragraph.AddFormattedText(narrativeName + ": ");
        FormattedText narrativeTextText = paragraph.AddFormattedText(narrativeText);

        if(narrativesSection.PrintInspectorNotes && narrative.Notes is {} notes) {
            // The leading tab lines the notes up with the narrative text rather than with the
            // location column.
            Paragraph notesParagraph = Section.AddParagraph("\t", ReportBuilder.Styles.Narrative);
            if(narrativesSection.InspectorNotesColorInfo?.ToMigraDocColor() is {} fontColor) {
                notesParagraph.Format.Font.Color = fontColor;
            }

            notesParagraph.Format.Font.Italic = narrativesSection.InspectorNotesInItalics;

            notesParagraph.AddFormattedText("Inspector Notes: ").Bold = true;
            notesParagraph.AddText(notes);
        }

        // Coloring touches only the two runs of the narrative paragraph; the notes paragraph keeps
        // its own color.
        switch(narrativesSection.NarrativeColorStyle) {
            case NarrativeColorStyle.None:
                break;
            case NarrativeColorStyle.Bullets:
                narrativeNameText.Color = color;
                break;
            case NarrativeColorStyle.BulletsAndNarrative:
                narrativeNameText.Color = color;
                narrativeTextText.Color = color;
                break;
        }

        // ImagesPerRow of 0 turns images off. When images are added, KeepWithNext keeps the
        // narrative paragraph on the same page as its image table.
        if(narrativesSection.ImagesPerRow > 0) {
            bool keepWithNext = AddNarrativePictures(narrativeViewModel.AnnotatedImageViewModels, narrativesSection.ImagesPerRow, narrativesSection.IncludeImageDescriptions);
            paragraph.Format.KeepWithNext = keepWithNext;
        }
    }

    /// <summary>
    /// Returns whether content was added or not 
    /// </summary>
    private bool AddNarrativePictures(AnnotatedImageViewModelCollection annotatedImageViewModels, int colCount, bool includeDescriptions) {
        // With no images there is no table, and returning false leaves the narrative paragraph
        // free to break away from the next content.
        if(annotatedImageViewModels.Count == 0)
            return false;
        
        Unit imageMargin = Unit.FromInch(0.25);
        
        Unit indent = ReportBuilder.Styles.Narrative.ParagraphFormat.LeftIndent;
        Unit indentRight = ReportBuilder.Styles.Narrative.ParagraphFormat.RightIndent;
        // Example: 6.5 inch content width with a 0.5 inch left indent and no right indent gives
        // 6.0 inch. Three columns then give (6.0 + 0.25) / 3 ≈ 2.083 inch per column and about
        // 1.833 inch for each image.
        Unit contentWidth = ContentWidth - indent - indentRight;
        Unit colWidth = (contentWidth + imageMargin) / colCount;
        Unit colInnerWidth = colWidth - imageMargin;

        Table table = Section.AddTable();

        // Aligning the table with the narrative indent and zeroing every table padding leaves the
        // column right padding as the only gap between images.
        table.Rows.LeftIndent = indent;
        table.LeftPadding = 0;
        table.TopPadding = 0;
        table.RightPadding = 0;
        table.BottomPadding = 0;


        // Every column but the last carries the 0.25 inch gap as right padding, and the last is
        // narrowed by that gap. Example: 2.083 + 2.083 + 1.833 adds back to the 6.0 inch content
        // width.
        for(int col = 1; col <= colCount; col++) {
            Column column = table.AddColumn();
            if(col != colCount) {
                column.Width = colWidth;
                column.RightPadding = imageMargin;
            } else {
                column.Width = colWidth - imageMargin;
                column.RightPadding = 0;
            }
        }

        // algorithm to generate table rows/columns to print desired layout with annotated images
        //
        // rows come in sets of two with image rows first followed descriptive text rows
        // 
        // starting at 0, number of rows to traverse input: if rows = 1 => 0, 1; rows = 2 => 0, 1, 2, 3; and so on
        // starting at 0, number of columns to traverse = colCount

        foreach((int index, AnnotatedImageViewModel? annotatedImageViewModel) in annotatedImageViewModels.Enumerated(false)) {
            // Each visual row uses two table rows, one for images and one for descriptions.
            // Example: with 3 columns, item 4 lands in table row 2, cell 1, and its text goes in
            // row 3.
            int rowIndex = index / (colCount) * 2;
            int rowBelowIndex = rowIndex + 1;

            int cellIndex = index % (colCount);
            // The first item of each visual row creates that pair of rows before they are indexed.
            // This depends on the enumerated indexes running from 0 in steps of one.
            if(cellIndex == 0)
                AddNewRowsToTable();

            Cell cell = table.Rows[rowIndex]!.Cells[cellIndex]!;
            // The annotated image is preferred, and the source image is used when no annotated
            // data exists.
            byte[]? imageData = annotatedImageViewModel.AnnotatedImage.AnnotatedImageData ?? annotatedImageViewModel.AnnotatedImage.SourceImageData;
            ImageInfo imageInfo = MigraDocImageUtil.MakeImageInfo(imageData);

            // The image is sized to the column's inner width and printed with the image's stored
            // rotation.
            Image image = cell.AddImage(imageInfo, 
                colInnerWidth, 
                null, 
                annotatedImageViewModel.AnnotatedImage.Rotation);

            Cell cellBelow = table.Rows[rowBelowIndex]!.Cells[cellIndex]!;
            Paragraph paragraph = cellBelow.AddParagraph();
            paragraph.Style = ReportBuilder.Styles.NarrativePicture.Name;
            
            // image row description
            string annotatedImageIndexText = $"Image {annotatedImageViewModel.ImageNumber}";
            paragraph.AddFormattedText(annotatedImageIndexText, TextFormat.Bold);
            string? caption = annotatedImageViewModel.AnnotatedImage.Caption;
            // Only a null caption is skipped; an empty caption still prints the ": " separator.
            if(caption is not null)
                paragraph.AddText(": " + caption);
            if(includeDescriptions && annotatedImageViewModel.AnnotatedImage.Description is { } description) {
                paragraph.AddLineBreak();
                paragraph.AddText(description);
            }
        }

        return true;

        // Image rows align to the bottom so pictures of different heights sit on a common line
        // above their descriptions. KeepWith = 1 keeps each image row on the same page as its
        // description row.
        void AddNewRowsToTable() {
            Row row1 = table.AddRow();
            row1.VerticalAlignment = VerticalAlignment.Bottom;
            row1.KeepWith = 1;

            Row row2 = table.AddRow();
            row2.VerticalAlignment = VerticalAlignment.Top;
        }
    }
}
