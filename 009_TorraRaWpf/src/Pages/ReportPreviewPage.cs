/*
 * Displays a MigraDoc report as a preview page: the document is serialized to DDL text, which the
 * preview control renders under a title and close-button label chosen by the caller.
 */
#region

using BriroZo.Windows;
using BriroZo.Wpf.Windows;
using MigraDoc.DocumentObjectModel.IO;
using MigraDoc.Rendering.Windows;
using PdfSharp.Events;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Pages.Base;

#endregion

namespace TorraRa.Wpf.Pages;

/// <summary>
/// Interaction logic for ReportPreviewPage.xaml
/// </summary>
public partial class ReportPreviewPage : PageBase
{
    #region Methods

    public ReportPreviewPage(MigraDoc.DocumentObjectModel.Document reportDocument, string pageTitle,
                             string closeButtonText = "Close")
        : base(null)
    {
        InitializeComponent();

        PageBanner.Title = pageTitle;
        CloseButton.Content = closeButtonText;

        // The preview control takes DDL text rather than the document object itself.
        var ddl = DdlWriter.WriteToString(reportDocument);

        var renderEvents = new RenderEvents();
        DocumentPreview.SetDdl(ddl, renderEvents);
    }

    #endregion
}
