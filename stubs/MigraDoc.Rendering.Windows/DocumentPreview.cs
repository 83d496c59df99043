// Stand-in for MigraDoc.Rendering.Windows.DocumentPreview (MigraDoc's WPF preview control is not served here).
// Only what TorraRa.Wpf's ReportPreviewPage calls: SetDdl(ddl, renderEvents). It draws no pages: it
// reads the DDL back into a document, lays it out with MigraDoc's DocumentRenderer and shows the
// plain text of the paragraphs on each page, so the preview page opens and shows the report's content.
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.IO;
using PdfSharp.Events;

namespace MigraDoc.Rendering.Windows;

public class DocumentPreview : ContentControl
{
    public string? Ddl { get; private set; }

    public Document? Document { get; private set; }

    public int PageCount { get; private set; }

    public void SetDdl(string ddl, RenderEvents? renderEvents = null)
    {
        Ddl = ddl;
        Document = DdlReader.DocumentFromString(ddl);
        var renderer = new DocumentRenderer(Document);
        renderer.PrepareDocument(renderEvents ?? new RenderEvents());
        PageCount = renderer.FormattedDocument.PageCount;

        var text = new StringBuilder();
        for (var page = 1; page <= PageCount; page++)
        {
            text.AppendLine($"— Page {page} of {PageCount} —");
            foreach (var paragraph in renderer.GetDocumentObjectsFromPage(page).OfType<Paragraph>())
                text.AppendLine(PlainText(paragraph.Elements));
            text.AppendLine();
        }

        Content = new ScrollViewer
        {
            Content = new TextBlock { Text = text.ToString(), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(24) }
        };
    }

    private static string PlainText(ParagraphElements elements) =>
        string.Concat(elements.Select(element => element switch
        {
            Text text => text.Content,
            FormattedText formattedText => PlainText(formattedText.Elements),
            Hyperlink hyperlink => PlainText(hyperlink.Elements),
            Character { SymbolName: SymbolName.Tab } => "\t",
            Character { SymbolName: SymbolName.LineBreak } => "\n",
            _ => ""
        }));
}
