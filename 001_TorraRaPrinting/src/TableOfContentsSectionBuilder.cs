/*
 * Builds the table of contents section, which other section builders fill through AddTOCEntry
 * while the section is held outside the document.
 */
using MigraDoc.DocumentObjectModel;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class TableOfContentsSectionBuilder : SectionBuilder
{
    private TableOfContentsSection SectionInfo;

    public TableOfContentsSectionBuilder(ReportBuilder reportBuilder, TableOfContentsSection sectionInfo)
        : base(reportBuilder, autoAddDefaultSectionFooter: true, autoAddToDocument: false)
    {
        SectionInfo = sectionInfo;

        var sectionHeaderText = SectionInfo.Heading;
        Section.AddParagraph(sectionHeaderText, ReportBuilder.Styles.SectionHeader)
            .AddBookmark(sectionHeaderText);
    }

    public override void Build()
    {
        // The contents heading gets its own entry, pointing at the bookmark added in the
        // constructor.
        AddTOCEntry(SectionInfo.Heading, indentLevel: 0, number: null);

        ReportBuilder.Document.Sections.Add(Section);
    }

    public void AddTOCEntry(string key, int indentLevel = 0, string? number = null)
    {
        var paragraph = Section.AddParagraph(string.Empty, ReportBuilder.Styles.TOCItem);

        // 0.2 in per level on top of TOCItem's 0.75 in; level 2 gives 1.15 in.
        var indentSize = Unit.FromInch(.2) * indentLevel;
        paragraph.Format.LeftIndent = ReportBuilder.Styles.TOCItem.ParagraphFormat.LeftIndent + indentSize;

        var prefix = (SectionInfo.ShowNumbering && number != null) ?
                number + " " + key :
                key;

        // The link target and the page reference both use the key, which is the bookmark name
        // AddSectionHeader sets. The tab lets TOCItem's dotted right stop push the page number to
        // the edge.
        var hyperlink = paragraph.AddHyperlink(key);
        hyperlink.AddText($"{prefix}\t");
        hyperlink.AddPageRefField(key);
    }
}
