/*
 * Base for builders that each fill one MigraDoc section of the report. The constructor gets a
 * configured section from the ReportBuilder, caches its content width and, by default, attaches
 * the standard footer; derived classes fill the section in Build using the shared header and
 * footer helpers and the ReportBuilder's Styles. Section headers also feed the optional table of
 * contents, whose entries link back by the header text.
 */
using System.Linq;
using TorraRa.Printing.ViewModel;
using TorraRa.Model;
using TorraRa.Model.Printing;
using MigraDoc.DocumentObjectModel;

namespace TorraRa.Printing;

public abstract class SectionBuilder
{
  public abstract void Build();
  internal SectionBuilder(ReportBuilder reportBuilder, bool autoAddDefaultSectionFooter = true, bool autoAddToDocument = true)
  {
    this.ReportBuilder = reportBuilder;
    // Section and ContentWidth must be set before the footer is added, because
    // AddDefaultSectionFooter reads both.
    this.Section = this.ReportBuilder.CreateConfiguredSection(autoAddToDocument);
    this.ContentWidth = Section.PageSetup.GetContentAreaWidth();

    if (autoAddDefaultSectionFooter) AddDefaultSectionFooter();
  }

  protected ReportBuilder ReportBuilder { get; }
  protected Section Section { get; }
  protected Unit ContentWidth { get; }

  protected Paragraph AddSectionHeader(string sectionHeaderText, bool hiddenOnPage = false)
  {
    var sectionHeaderStyle = hiddenOnPage ? ReportBuilder.Styles.Hidden : ReportBuilder.Styles.SectionHeader;
    var paragraph = Section.AddParagraph(sectionHeaderText, sectionHeaderStyle);
    // The header text serves both as the bookmark name and as the key passed to AddTOCEntry, so
    // the contents entry links to this paragraph; no entry is added when TableOfContentsBuilder is
    // null.
    paragraph.AddBookmark(sectionHeaderText, true);
    ReportBuilder.TableOfContentsBuilder?.AddTOCEntry(sectionHeaderText);
    return paragraph;
  }

  protected Paragraph AddSectionFooter(string footerText)
  {
    var paragraph = new Paragraph().Build()
      .Style(ReportBuilder.Styles.PageFooter)
      .AddText(footerText)
      .Format(f => f.Alignment = ParagraphAlignment.Center);

    Section.Footers.Primary.Add(paragraph);
    return paragraph;
  }

  protected Paragraph AddDefaultSectionFooter()
  {
    var reportName = ((Context)this.ReportBuilder.Report).Name;
    // With no file/report number, the left text is the report name alone. When the name and number
    // are equal, the number is shown once; otherwise both appear, e.g. name A1 and number B2 give
    // "A1 - File/Report No.: B2".
    var leftFormat =
      this.ReportBuilder.Report.GeneralInfo.FileReportNo is not { } fileReportNo ? reportName :
      reportName == fileReportNo ? $"File/Report No.: {fileReportNo}" :
      $"{reportName} - File/Report No.: {fileReportNo}";

    var paragraph = new Paragraph().Build()
      .Style(ReportBuilder.Styles.PageFooter)
      .AddText(leftFormat)
      .AddTab()
      .AddFullPageInfoField()
      .AddTab()
      .AddText($"© {System.DateTime.Now.Year} {CompanyInfo.Current.Name}")
      .Format(f =>
      {
        f.AddTabStop(ContentWidth / 2.0, TabAlignment.Center);
        f.AddTabStop(ContentWidth, TabAlignment.Right);
      });

    Section.Footers.Primary.Add(paragraph);
    return paragraph;
  }

  /// <summary>
  /// True when at least one argument is non-null; empty strings count as set, and no arguments
  /// yield false.
  /// </summary>
  protected bool AreAnySet(params string[] values) => values.FirstOrDefault(value => value is not null) is not null;
}
