/*
 * Builds the table of contents section: a heading, plus one linked entry per AddTOCEntry call
 * showing the key, a dotted leader and the page number of the bookmark with the same name. The
 * section is created detached and is appended to the document's sections only in Build.
 */
using MigraDoc.DocumentObjectModel;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class TableOfContentsSectionBuilder : SectionBuilder
{
  public TableOfContentsSectionBuilder(ReportBuilder reportBuilder, TableOfContentsSection sectionInfo) : base(reportBuilder, autoAddToDocument: false)
  {
    SectionInfo = sectionInfo;
    var text = SectionInfo.Heading;
    // Bookmarked under its own text so the entry added in Build can link back to it.
    var paragraph = Section.AddParagraph(text, reportBuilder.Styles.SectionHeader);
    paragraph.AddBookmark(text, true);
  }

  TableOfContentsSection SectionInfo;

  public override void Build()
  {
    AddTOCEntry(SectionInfo.Heading);
    ReportBuilder.Document.Sections.Add(Section);
  }

  public void AddTOCEntry(string key, int indentLevel = 0)
  {
    var paragraph = Section.AddParagraph(string.Empty, ReportBuilder.Styles.TOCItem);

    // Calculate indentation based on level (0.2 inch per level)
    var levelIndent = Unit.FromInch(0.2) * indentLevel;
    // Each nested level steps in 0.2 in from the TOCItem indent of 0.75 in; level 2 starts at 1.15
    // in.
    paragraph.Format.LeftIndent = ReportBuilder.Styles.TOCItem.ParagraphFormat.LeftIndent + levelIndent;

    // The key must match a bookmark name, such as the ones AddSectionHeader creates.
    var hyperlink = paragraph.AddHyperlink(key);
    hyperlink.AddText(key + "\t"); // Tab triggers dots to page number
    hyperlink.AddPageRefField(key);
  }
}
