/*
 * Renders a MigraDoc document to PDF with PdfDocumentRenderer and writes it to the given file.
 * RenderDocument must run before PdfDocument is saved.
 */
using MigraDoc.Rendering;
using PdfSharp.Pdf.Printing;

public static class DocumentExtensions
{
    public static void SaveAsPDF(
        this MigraDoc.DocumentObjectModel.Document document,
        string filename,
        bool preview = false)
    {
        var rer = new PdfDocumentRenderer()
        {
            Document = document
        };
        rer.RenderDocument();
        rer.PdfDocument.Save(filename);
    }
}
