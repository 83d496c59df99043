/*
 * Renders one narrative into the current MigraDoc section. It emits a location-prefixed paragraph
 * holding the type label and the first text block, one tab-led paragraph for each further block,
 * an optional notes paragraph, and optionally a grid of images with captions. Subclasses choose
 * every formatting option through the abstract and virtual properties, so AddNarrative serves more
 * than one report layout. Colouring and page-break keeping run only after all paragraphs exist,
 * because they act on the collected paragraph and text lists. Whether images were added feeds back
 * into the last paragraph's KeepWithNext.
 */
using System.Collections.Generic;
using System.Linq;
using BriroZo.Core.Media;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using TorraRa.Core.Licensing;
using TorraRa.Printing.ViewModel;
using BriroZo.Printing;
using TorraRa.Model;
using TorraRa.Model.Printing;
using Style = MigraDoc.DocumentObjectModel.Style;
using TextFormat = MigraDoc.DocumentObjectModel.TextFormat;

namespace TorraRa.Printing
{
    public abstract class NarrativeSectionBuilderBase : SectionBuilder
    {
        protected NarrativeSectionBuilderBase(ReportBuilder reportBuilder): base(reportBuilder, true, true)
        {
        }

        protected abstract NarrativeTextStyle NarrativeTextStyle { get; }
        protected abstract NarrativeColorStyle NarrativeColorStyle { get; }
        protected abstract NarrativePageBreakStyle PageBreakStyle { get; }
        protected abstract bool PrintNarrativeTypesInUppercase { get; }
        protected abstract int ImagesPerRow { get; }
        protected abstract bool IncludeImageDescriptions { get; }
        /// <summary>
        /// Notes are off by default, so a subclass must override this for AddNarrative to print
        /// narrative notes.
        /// </summary>
        protected virtual bool PrintNotes => false;
        protected virtual bool PrintNotesInItalics => false;
        protected virtual ColorInfo NotesColorInfo => null;

        protected void AddNarrative(NarrativesViewModel.NarrativeViewModel narrativeViewModel)
        {
            var narrative = narrativeViewModel.Narrative;
            // The colour comes from the narrative type and is computed up front, though it is only
            // applied when the colour style is not None.
            var color = narrativeViewModel.NarrativeType.ColorInfo.ToMigraDocColor();
            // The location and a tab start the paragraph, so the type label and text follow the
            // location.
            var paragraph = Section.AddParagraph(narrativeViewModel.Location + "\t", ReportBuilder.Styles.Narrative);
            var narrativeTypeName = PrintNarrativeTypesInUppercase ? narrative.NarrativeTypeName.ToUpper() : narrative.NarrativeTypeName;
            // With the Full style, a null FullText falls back to Summary; every other style uses
            // Summary alone.
            var narrativeText = NarrativeTextStyle == NarrativeTextStyle.Full ?
                narrative.FullText ?? narrative.Summary :
                narrative.Summary;
            // if this is a demo,add "[demo mode]" as a replacement for random chunk out of the title
            // and full text
            // for licensing purposes only - not a hack!
            if (LicensingManager.IsDemo)
            {
                // Demo scrambling runs before the split, so every resulting paragraph carries the
                // altered text.
                narrativeText = ReportBuilder.PrepForDemo(narrativeText);
            }
            // Element 0 is read below, so this relies on the split returning at least one entry,
            // even for empty text.
            var narrativeParagraphs = SectionBuilder.SplitNarrativeParagraphs(narrativeText);
            // The type label is a separate run so the colour styles can colour it apart from the
            // body text.
            var firstParagraphFormattedText = paragraph.AddFormattedText(narrativeTypeName + ": ");
            // Only body runs go into formattedTexts; the label and the notes stay out, so the
            // FullText colour style never reaches the notes.
            var formattedTexts = new List<FormattedText>{ paragraph.AddFormattedText(narrativeParagraphs[0]) };
            var paragraphs = new List<Paragraph>{ paragraph };
            foreach (var paragraphText in narrativeParagraphs.Skip(1))
            {
                // Continuation paragraphs start with a tab so they line up with the first
                // paragraph's text after its location.
                var para = Section.AddParagraph("\t", ReportBuilder.Styles.Narrative);
                formattedTexts.Add(para.AddFormattedText(paragraphText));
                paragraphs.Add(para);
            }

            if (PrintNotes)
            {
                var notes = narrative.Notes;
                if (notes != null)
                {
                    var para = Section.AddParagraph("\t", ReportBuilder.Styles.Narrative);
                    // A null NotesColorInfo yields null here, and the paragraph keeps the style's
                    // font colour.
                    var notesColor = NotesColorInfo?.ToMigraDocColor();
                    if (notesColor is not null)
                    {
                        para.Format.Font.Color = notesColor.Value;
                    }

                    para.Format.Font.Italic = PrintNotesInItalics;
                    para.AddFormattedText("Field Notes: ").Bold = true;
                    para.AddText(notes);
                    // The notes paragraph joins the paragraph list so the page-break style covers
                    // it, but not formattedTexts, so narrative colouring skips it.
                    paragraphs.Add(para);
                }
            }
            // set up the color here if we need to set a consistent font color
            switch (NarrativeColorStyle)
            {
                case NarrativeColorStyle.NarrativeTypeOnly:
                    firstParagraphFormattedText.Color = color;
                    break;
                case NarrativeColorStyle.FullText:
                    firstParagraphFormattedText.Color = color;
                    foreach (var formattedText in formattedTexts)
                    {
                        formattedText.Color = color;
                    }

                    break;
                case NarrativeColorStyle.None:
                    break;
            }
            // The break style covers every paragraph of this narrative, including any notes
            // paragraph.
            ApplyPageBreakStyle(paragraphs, PageBreakStyle);
            // Zero or negative ImagesPerRow skips images entirely, which also keeps
            // AddNarrativePictures from dividing by zero.
            if (ImagesPerRow > 0)
            {
                var keepWithNext = AddNarrativePictures(narrativeViewModel.AnnotatedImageViewModels);
                // This runs after ApplyPageBreakStyle and so overrides it for the last paragraph:
                // it stays with the images only when a table was added and breaking anywhere is
                // not allowed.
                paragraphs[paragraphs.Count - 1].Format.KeepWithNext = keepWithNext && PageBreakStyle != NarrativePageBreakStyle.BreakAnywhere;
            }
        }

        /// <summary>
        /// Lays images out in a table and returns true only when one was added; an empty collection
        /// adds nothing and returns false.
        /// </summary>
        private bool AddNarrativePictures(AnnotatedImageViewModelCollection annotatedImageViewModels)
        {
            if (annotatedImageViewModels.Count == 0)
            {
                return false;
            }
            var imagesPerRow = ImagesPerRow;
            var narrativePaneIndent = Unit.FromInch(0.25);
            var narrativeStyle = ReportBuilder.Styles.Narrative;
            var paragraphFormat = narrativeStyle.ParagraphFormat;
            // Adding one pane indent lets n columns with n-1 gaps fill the content width exactly:
            // with 7in width, no style indents and 3 per row, colWidth is 7.25/3 ≈ 2.417in and
            // cellWidth ≈ 2.167in.
            var colWidth = (ContentWidth - paragraphFormat.LeftIndent - paragraphFormat.RightIndent
                            + narrativePaneIndent)/ imagesPerRow;
            var cellWidth = colWidth - narrativePaneIndent;

            var table = Section.AddTable();

            // Each image row is a pair: a bottom-aligned image row kept with the top-aligned
            // caption row beneath it.
            void makeNewRowSet()
            {
                var newRow = table.AddRow();
                newRow.VerticalAlignment = VerticalAlignment.Bottom;
                newRow.KeepWith = 1;
                table.AddRow().VerticalAlignment = VerticalAlignment.Top;
            }

            table.Rows.LeftIndent = paragraphFormat.LeftIndent;
            table.LeftPadding = 0;
            table.TopPadding = 0;
            table.RightPadding = 0;
            table.BottomPadding = 0;
            for (var colNum = 1; colNum <= imagesPerRow; colNum++)
            {
                var col = table.AddColumn();
                // Every column except the last carries the indent as right padding; the last drops
                // it, so in the example the widths are 2.417 + 2.417 + 2.167 = 7.0in.
                col.Width = colNum != imagesPerRow ? colWidth : colWidth - narrativePaneIndent;
                col.RightPadding = colNum != imagesPerRow ? narrativePaneIndent : 0;
            }

            foreach (var (index, viewModel) in annotatedImageViewModels.Enumerated(false))
            {
                // This needs zero-based indices, since rows are only created when cellIndex is 0;
                // index 4 with 3 per row gives image row 2, caption row 3, cell 1.
                var rowNum = (index) / imagesPerRow * 2;
                var captionRowNum = rowNum + 1;
                var cellIndex = index % imagesPerRow;
                if (cellIndex == 0)
                {
                    makeNewRowSet();
                }
                var cell = table.Rows[rowNum].Cells[cellIndex];
                // The annotated image is preferred and the source image is the fallback.
                var image = MigraDocImageUtil.MakeImageInfo(viewModel.AnnotatedImage.AnnotatedImageData 
                                                            ?? viewModel.AnnotatedImage.SourceImageData);
                // Each image is scaled to the cell width, so the pane indent stays as a gap.
                cell.AddImage(image, cellWidth, rotation: viewModel.AnnotatedImage.Rotation);
                var paragraph = table.Rows[captionRowNum].Cells[cellIndex].AddParagraph();
                paragraph.Style = ReportBuilder.Styles.NarrativePicture.Name;
                var labelText = $"Image {viewModel.ImageNumber}";
                paragraph.AddFormattedText(labelText, TextFormat.Bold);
                var caption = viewModel.AnnotatedImage.Caption;
                // The caption is appended after a colon only when present; otherwise the label
                // "Image N" stands alone.
                if (caption != null)
                {
                    paragraph.AddText(": " + caption);
                }

                if (IncludeImageDescriptions)
                {
                    var description = viewModel.AnnotatedImage.Description;
                    if (description != null)
                    {
                        // The description goes on a new line within the same caption paragraph,
                        // and only when the section asks for descriptions.
                        paragraph.AddLineBreak();
                        paragraph.AddText(description);
                    }
                }
            }

            return true;
        }

    }
}
