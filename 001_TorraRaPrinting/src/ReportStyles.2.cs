/*
 * Builds the report's named MigraDoc paragraph styles and exposes each as a read-only property for
 * the section builders. The constructor reads the content width from the page setup, and the font
 * name and sizes from the print configuration's FormatOptions. It edits the built-in Normal style,
 * then adds every other style based on Normal or on a style already derived from it. Those styles
 * therefore inherit Normal's font unless they override it. The order of steps matters, because a
 * base style must exist before a style that names it is added.
 */
using MigraDoc.DocumentObjectModel;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class ReportStyles
{
  public ReportStyles(Document document, PageSetup pageSetup, PrintConfiguration printConfiguration)
  {
    // Computed once and shared by every tab stop and indent below; with a 6.5 in content area, the
    // centre tab stops fall at 3.25 in and the right tab stops at 6.5 in.
    var contentAreaWidth = pageSetup.GetContentAreaWidth();

    // Normal is the built-in base style. Changing it here, rather than adding a new style, means
    // every style below, all of which descend from it, picks up this font name, body size and
    // 0.125 in space after.
    this.Normal = document.Styles["Normal"].Configure(style =>
    {
      style.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.BodyFontSize);
      style.Font.Name = printConfiguration.FormatOptions.FontName;
      style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.125);
    });

    // With left text, tab, centre text, tab, right text, a header line lines up at the margin, the
    // middle and the right edge. The thin light grey bottom border divides the header from the
    // body.
    this.PageHeader = document.Styles.AddStyle("PageHeader", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.Borders.Bottom.Color = Colors.LightGray;
      style.ParagraphFormat.Borders.Bottom.Width = Unit.FromInch(0.01);
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.PageHeaderFontSize);
      style.ParagraphFormat.AddTabStop(contentAreaWidth / 2.0, TabAlignment.Center);
      style.ParagraphFormat.AddTabStop(contentAreaWidth, TabAlignment.Right);
    });

    // Base for footers, with a light grey top border and the footer size but no tab stops;
    // SectionBuilder.AddDefaultSectionFooter uses this style and adds its own centre and right tab
    // stops.
    this.PageFooter = document.Styles.AddStyle("PageFooter", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.Borders.Top.Color = Colors.LightGray;
      style.ParagraphFormat.Borders.Top.Width = Unit.FromInch(0.01);
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.PageFooterFontSize);
    });

    // Puts the same centre and right tab stops as PageHeader on top of PageFooter, so a three-part
    // footer needs no tab setup per paragraph.
    this.StandardPageFooter = document.Styles.AddStyle("StandardPageFooter", this.PageFooter).Configure(style =>
    {
      style.ParagraphFormat.AddTabStop(contentAreaWidth / 2.0, TabAlignment.Center);
      style.ParagraphFormat.AddTabStop(contentAreaWidth, TabAlignment.Right);
    });

    this.GeneralInfoRow = document.Styles.AddStyle("GeneralInfoRow", this.Normal).Configure(style =>
    {
      // Hanging indent at 35 percent of the content width. The label starts at the margin, the tab
      // after it jumps to the indent across a dotted leader, and wrapped value lines align under
      // the value; with 6.5 in of width the indent is 2.275 in.
      var indent = contentAreaWidth * 0.35;
      style.ParagraphFormat.LeftIndent = indent;
      style.ParagraphFormat.FirstLineIndent = -indent;
      style.ParagraphFormat.AddTabStop(indent, TabAlignment.Left, TabLeader.Dots);
      style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.1);
    });

    this.TOCHeader = document.Styles.AddStyle("TOCHeader", this.Normal).Configure(style =>
    {
      // Level1 puts these headings in the document outline; the 1 in side indents narrow the
      // centred heading and its bottom rule.
      style.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.SectionFontSize);
      style.ParagraphFormat.Font.Bold = true;
      style.ParagraphFormat.LeftIndent = Unit.FromInch(1.0);
      style.ParagraphFormat.RightIndent = Unit.FromInch(1.0);
      style.ParagraphFormat.Alignment = ParagraphAlignment.Center;
      style.ParagraphFormat.Font.Bold = true;
      style.ParagraphFormat.Borders.Bottom.Color = Colors.LightGray;
      style.ParagraphFormat.Borders.Bottom.Width = Unit.FromInch(0.01);
      style.ParagraphFormat.Borders.DistanceFromBottom = Unit.FromInch(0.05);
    });

    this.TOCItem = document.Styles.AddStyle("TOCItem", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.LeftIndent = Unit.FromInch(0.75);
      style.ParagraphFormat.RightIndent = Unit.FromInch(0.75);
      // Right-aligned dotted tab stop at the content width less the right indent, so page numbers
      // end where the indented text ends; with 6.5 in of width that is 5.75 in.
      style.ParagraphFormat.AddTabStop(contentAreaWidth - style.ParagraphFormat.RightIndent, TabAlignment.Right, TabLeader.Dots);
    });

    this.SectionHeader = document.Styles.AddStyle("SectionHeader", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
      style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.4);
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.SectionFontSize);
      style.ParagraphFormat.Font.Bold = true;
      style.ParagraphFormat.Alignment = ParagraphAlignment.Center;
    });

    // Derives from SectionHeader to keep its bold font, then leaves the outline through BodyText
    // and switches to left alignment, smaller dark red text and tighter spacing.
    this.SectionSubHeader = document.Styles.AddStyle("SectionSubHeader", this.SectionHeader).Configure(style =>
    {
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.SubSectionFontSize);
      style.ParagraphFormat.Alignment = ParagraphAlignment.Left;
      style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
      style.ParagraphFormat.Font.Color = Colors.DarkRed;
      style.ParagraphFormat.SpaceBefore = Unit.FromInch(0.15);
      style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.15);
    });

    this.RootCategory = document.Styles.AddStyle("RootCategory", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.Borders.Bottom.Color = Colors.LightGray;
      style.ParagraphFormat.Borders.Bottom.Width = Unit.FromInch(0.01);
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.RootCategoryFontSize);
      style.ParagraphFormat.Font.Bold = true;
      // KeepWithNext stops a category heading from being stranded at a page bottom apart from the
      // content that follows it; SubCategory and LeafCategory do the same.
      style.ParagraphFormat.KeepWithNext = true;
      // Text placed after a tab sits flush with the right edge of the heading line.
      style.ParagraphFormat.AddTabStop(contentAreaWidth, TabAlignment.Right);
    });

    this.SubCategory = document.Styles.AddStyle("SubCategory", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.HeadingFontSize);
      style.ParagraphFormat.Font.Bold = true;
      style.ParagraphFormat.KeepWithNext = true;
    });

    this.LeafCategory = document.Styles.AddStyle("LeafCategory", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.KeepWithNext = true;
      style.ParagraphFormat.Font.Bold = true;
    });

    this.Information = document.Styles.AddStyle("Information", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.125);
      style.ParagraphFormat.WidowControl = true;
    });

    this.Error = document.Styles.AddStyle("Error", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.125);
      style.ParagraphFormat.WidowControl = true;
      // Error paragraphs stand out with red text and a red border on yellow shading, padded 0.05
      // in inside the border.
      style.Font.Color = Colors.Red;
      style.ParagraphFormat.Shading.Color = Colors.Yellow;
      style.ParagraphFormat.Borders.Color = Colors.Red;
      style.ParagraphFormat.Borders.Distance = Unit.FromInch(0.05);
    });

    this.NarrativeType = document.Styles.AddStyle("NarrativeType", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.Font.Bold = true;
      style.ParagraphFormat.KeepWithNext = true;
    });

    this.Narrative = document.Styles.AddStyle("Narrative", this.Normal).Configure(style =>
    {
      // Hanging indent of 0.64 in with a tab stop at the same place. SummarySectionBuilder writes
      // the location and then a tab, so the location fills the first 0.64 in and the narrative
      // text and its wrapped lines align at the indent.
      var indent = Unit.FromInch(0.64);
      style.ParagraphFormat.LeftIndent = indent;
      style.ParagraphFormat.FirstLineIndent = -indent;
      style.ParagraphFormat.KeepTogether = true;
      style.ParagraphFormat.AddTabStop(style.ParagraphFormat.LeftIndent, TabAlignment.Left);
      style.ParagraphFormat.WidowControl = true;
    });

    this.NarrativePicture = document.Styles.AddStyle("NarrativePicture", this.Normal).Configure(style =>
    {
      style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.ImageLabelFontSize);
    });

    this.BulletedList = document.Styles.AddStyle("BulletedList", this.Normal).Configure(style =>
    {
      // Same hanging-indent pattern at 0.15 in for a bullet followed by a tab; no space after, so
      // list items sit close together.
      var indent = Unit.FromInch(0.15);
      style.ParagraphFormat.LeftIndent = indent;
      style.ParagraphFormat.FirstLineIndent = -indent;
      style.ParagraphFormat.AddTabStop(indent, TabAlignment.Left);
      style.ParagraphFormat.SpaceAfter = 0;
    });

    this.Hidden = document.Styles.AddStyle("Hidden", this.Normal).Configure(style =>
    {
      // Keeps the Level1 outline level but uses a near-zero transparent font and exactly zero line
      // spacing. A heading in this style adds an outline entry while taking no visible space on
      // the page; AddSectionHeader uses it when hiddenOnPage is true.
      style.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
      style.ParagraphFormat.Font.Size = 0.001;
      style.ParagraphFormat.Font.Color = Colors.Transparent;
      style.ParagraphFormat.LineSpacing = 0;
      style.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
      style.ParagraphFormat.SpaceBefore = 0;
      style.ParagraphFormat.SpaceAfter = 0;
    });
  }

  /// <summary>
  /// Assigned only in the constructor; each holds the Style returned for that style's
  /// configuration.
  /// </summary>
  public Style Normal { get; }
  public Style PageHeader { get; }
  public Style PageFooter { get; }
  public Style StandardPageFooter { get; }
  public Style GeneralInfoRow { get; }
  public Style TOCHeader { get; }
  public Style TOCItem { get; }
  public Style SectionHeader { get; }
  public Style SectionSubHeader { get; }
  public Style RootCategory { get; }
  public Style SubCategory { get; }
  public Style LeafCategory { get; }
  public Style Information { get; }
  public Style Error { get; }
  public Style NarrativeType { get; }
  public Style Narrative { get; }
  public Style NarrativePicture { get; }
  public Style BulletedList { get; }
  public Style Hidden { get; }
}
