/*
 * Renders a MigraDoc document through PdfDocumentRenderer and writes the resulting PDF to the
 * given file name.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.Rendering;

public static class DocumentExtensions
{
    public static void SaveAsPDF(this Document document, string filename, bool preview = false)
    {
        var pdfRenderer = new PdfDocumentRenderer() { Document = document };
        pdfRenderer.RenderDocument();
        pdfRenderer.PdfDocument.Save(filename);
    }
}
