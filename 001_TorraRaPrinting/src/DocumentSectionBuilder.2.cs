/*
 * Adds one section for an attached document, headed by the document's name. The builder adds its
 * own Section to the report document, but only after the null check, so a missing document leaves
 * no section. Only plain-format TextDocument content is written; any other type or format leaves
 * the paragraph empty.
 */
using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class DocumentSectionBuilder(ReportBuilder ReportBuilder, DocumentSection SectionInfo)
    : SectionBuilder(ReportBuilder, includeHeader: true, centerHeaderText: false)
{
    public override void Build()
    {
        if (SectionInfo.Document is not { } document) return;

        ReportBuilder.Document.Sections.Add(Section);
        AddSectionHeader(document.Name, center: false);
        var paragraph = Section.AddParagraph(string.Empty, ReportBuilder.Styles.Normal);
        switch (document)
        {
            case TextDocument textDocument:
            {
                switch (textDocument.TextFormat)
                {
                    case TextDocument.TextFormatEnum.Plain:
                        paragraph.AddText(textDocument.Content);
                        break;
                }

                break;
            }
        }
    }
}
