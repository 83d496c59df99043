/*
 * Shows a MigraDoc report on a preview page. The document is written out as DDL text and handed to
 * the preview control. The banner shows the given title, with the context's title as its subtitle.
 */
using System.Windows.Controls;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Converters;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.IO;
using MigraDoc.Rendering;
using PdfSharp.Events;

namespace TorraRa.Wpf.Pages;

public partial class ReportPreviewPage : PageBase
{
    public ReportPreviewPage(
        MigraDoc.DocumentObjectModel.Document reportDocument,
        Context context,
        string pageTitle,
        string closeButtonText = "Close")
        : base(null)
    {
        InitializeComponent();

        PageBanner.Title = pageTitle;
        PageBanner.Subtitle = ContextTitleConverter.TitleFor(context);
        CloseButton.Content = closeButtonText;

        var ddl = DdlWriter.WriteToString(reportDocument);
        DocumentPreview.SetDdl(ddl, new RenderEvents());
    }
}
