/*
 * Base class for the builders that each produce one MigraDoc section of the report. Construction
 * creates and configures the section through the ReportBuilder, records its content width and,
 * unless told not to, puts the standard footer in place; a subclass's Build then fills the
 * section. Shared helpers add bookmarked headings that also register with the table of contents
 * and add extra footer lines. They also split narrative text into paragraphs and apply the chosen
 * page-break behavior to those paragraphs.
 */
using MigraDoc.DocumentObjectModel;
using BriroZo.Model;
using BriroZo.Printing;
using TorraRa.Model;
using System.Text.RegularExpressions;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public abstract class SectionBuilder
{
    /// <summary>
    /// Matches a newline followed by one or more lines holding only spaces or tabs, so any run of
    /// blank lines is one paragraph break while a single newline stays inside a paragraph.
    /// </summary>
    private static readonly Regex BlankLineRegex = new(@"\n[ \t]*\n(?:[ \t]*\n)*", RegexOptions.Compiled);

    internal SectionBuilder(ReportBuilder reportBuilder, bool autoAddDefaultSectionFooter = true, bool autoAddToDocument = true)
    {
        ReportBuilder = reportBuilder;
        // The section must exist before ContentWidth and the footer, both of which read it.
        Section = ReportBuilder.CreateConfiguredSection(autoAddToDocument);
        ContentWidth = Section.PageSetup.GetContentAreaWidth();

        if (autoAddDefaultSectionFooter) AddDefaultSectionFooter();
    }

    protected ReportBuilder ReportBuilder { get; }
    protected Section Section { get; }
    protected Unit ContentWidth { get; }

    public abstract void Build();

    protected Paragraph AddSectionHeader(string sectionHeaderText, bool hiddenOnPage = false)
    {
        var style = hiddenOnPage ? ReportBuilder.Styles.Hidden : ReportBuilder.Styles.SectionHeader;
        var paragraph = Section.AddParagraph(sectionHeaderText, style);
        // The bookmark is named by the heading text, and the table of contents links to it and
        // references its page by that same text.
        paragraph.AddBookmark(sectionHeaderText);

        ReportBuilder.TableOfContentsBuilder?.AddTOCEntry(sectionHeaderText);

        return paragraph;
    }

    protected Paragraph AddSectionFooter(string footerText)
    {
        var paragraph = new Paragraph()
            .Build()
            .Style(ReportBuilder.Styles.PageFooter)
                .AddText(footerText)
                .Format(f => f.Alignment = ParagraphAlignment.Center);

        // Added to the primary footer alongside any footer content already there, such as the
        // default footer.
        Section.Footers.Primary.Add(paragraph);

        return paragraph;
    }

    protected Paragraph AddDefaultSectionFooter()
    {
        var fileReportNo = ReportBuilder.Report.GeneralInfo.FileReportNo;
        var reportName = ReportBuilder.Report.Name;
        // A null number gives the report name alone; a number equal to the name gives "File/Report
        // No.: N"; otherwise the text is "Name - File/Report No.: N".
        var fileReportNoText = fileReportNo == null ? reportName :
            reportName == fileReportNo ? $"File/Report No.: {fileReportNo}" :
            $"{reportName} - File/Report No.: {fileReportNo}";

        var paragraph = new Paragraph().Build()
            .Style(ReportBuilder.Styles.PageFooter)
                .AddText(fileReportNoText)
                .AddTab()
                .AddFullPageInfoField()
                .AddTab()
                .AddText($"© {DateTime.Now.Year} {CompanyInfo.Current.Name}")
                .Format(f =>
                {
                    f.AddTabStop(ContentWidth / 2, TabAlignment.Center);
                    f.AddTabStop(ContentWidth, TabAlignment.Right);
                });

        Section.Footers.Primary.Add(paragraph);

        return paragraph;
    }

    protected bool AreAnySet(params string[] values)
    {
        // Empty strings count as set; with no arguments the result is false.
        return values.Any(value => value != null);
    }

    protected static IReadOnlyList<string> SplitNarrativeParagraphs(string text)
    {
        // Callers always get at least one element, an empty string, for null or blank input.
        if (string.IsNullOrWhiteSpace(text))
            return [""];

        var normalized = text.NormalizeLineEndings();
        // E.g. "A\n\n \nB\nC" splits into "A" and "B\nC"; chunks are trimmed and empty ones
        // dropped.
        var paragraphs = BlankLineRegex.Split(normalized)
            .Select(chunk => chunk.Trim())
            .Where(chunk => chunk.Length > 0)
            .ToList();

        return paragraphs.Count > 0 ? paragraphs : [""];
    }

    protected static void ApplyPageBreakStyle(IReadOnlyList<Paragraph> paragraphs, NarrativePageBreakStyle pageBreakStyle)
    {
        for (var i = 0; i < paragraphs.Count; i++)
        {
            var format = paragraphs[i].Format;
            var isLastParagraph = i == paragraphs.Count - 1;

            // KeepTogether keeps each paragraph whole and chains all but the last to the next, so
            // the narrative moves as one block. BreakAtParagraphs allows page breaks only between
            // paragraphs, and BreakAnywhere allows breaks anywhere. Any other value leaves the
            // format unchanged.
            switch (pageBreakStyle)
            {
                case NarrativePageBreakStyle.KeepTogether:
                    format.KeepTogether = true;
                    format.KeepWithNext = !isLastParagraph;
                    break;
                case NarrativePageBreakStyle.BreakAtParagraphs:
                    format.KeepTogether = true;
                    format.KeepWithNext = false;
                    break;
                case NarrativePageBreakStyle.BreakAnywhere:
                    format.KeepTogether = false;
                    format.KeepWithNext = false;
                    break;
            }
        }
    }
}
