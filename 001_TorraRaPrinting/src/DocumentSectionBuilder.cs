/*
 * Turns an attached document into its own report section. The section is created with
 * autoAddToDocument false and inserted only once a document is present, so a null document adds no
 * section at all. The section gets a visible header with the document's name, and plain-text
 * content becomes its body.
 */
using BriroZo.Printing;
using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class DocumentSectionBuilder(ReportBuilder ReportBuilder, DocumentSection SectionInfo)
    : SectionBuilder(ReportBuilder, autoAddToDocument: false)
{
    private DocumentSection sectionInfo = SectionInfo;

    public override void Build()
    {
        var doc = sectionInfo.Document;
        if (doc is null) return;

				this.ReportBuilder.Document.Sections.Add(Section);
        AddSectionHeader(doc.Name!, hiddenOnPage: false);

        var paragraph = Section.AddParagraph(string.Empty, this.ReportBuilder.Styles.Normal);
        // Only plain-text documents get body text. Other kinds get just the header and an empty
        // paragraph.
        if (doc is TextDocument { TextFormat: TextDocument.TextFormatEnum.PlainText } textDocument)
        {
            // Null content prints the document name followed by "IS BLANK" in error formatting, in
            // place of the text.
            if (textDocument.Content is not null)
                paragraph.AddText(textDocument.Content);
            else
                new ParagraphBuilder(paragraph).AddText(textDocument.Name + " IS BLANK",
                                                        new TextFormat().MakeError());
        }
    }
}
