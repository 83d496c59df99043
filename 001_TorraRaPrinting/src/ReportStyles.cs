/*
 * Builds the report's MigraDoc paragraph styles once per document and exposes them as properties
 * for the section builders. The constructor first changes the built-in Normal style in place to
 * use the configured body font. It then registers every other style by name in the document's
 * style collection. Most styles derive from Normal, and a few derive from another custom style
 * (StandardPageFooter from PageFooter, SectionSubHeader from SectionHeader), so each inherits font
 * and spacing unless it overrides them. Font sizes come from the print configuration's format
 * options, while tab stops and indents that must line up with the page edges are computed from the
 * page setup's content area width.
 */
using MigraDoc.DocumentObjectModel;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class ReportStyles
{
    public ReportStyles(Document document, PageSetup pageSetup, PrintConfiguration printConfiguration)
    {
        // Width between the margins of the given page setup; every width-relative tab stop and
        // indent below is derived from this one value.
        var contentAreaWidth = pageSetup.GetContentAreaWidth();

        // Normal is changed in place rather than added, so its font and its 0.125 in space after
        // flow into every style below that is based on it.
        Normal = document.Styles["Normal"]
            .Configure(style =>
            {
                style.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.BodyFontSize);
                style.Font.Name = printConfiguration.FormatOptions.FontName;
                style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.125);
            });

        PageHeader = document.Styles.AddStyle("PageHeader", Normal)
            .Configure(style =>
            {
                // A thin light-gray rule under the header separates it from the page body.
                style.ParagraphFormat.Borders.Bottom.Color = Colors.LightGray;
                style.ParagraphFormat.Borders.Bottom.Width = Unit.FromInch(.01);
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.PageHeaderFontSize);

                // The center and right stops split a header line into three slots; with a 6.5 in
                // content area they sit at 3.25 in and 6.5 in.
                style.ParagraphFormat.AddTabStop(contentAreaWidth / 2, TabAlignment.Center);
                style.ParagraphFormat.AddTabStop(contentAreaWidth, TabAlignment.Right);
            });

        // Only border and font are set here; footers that need the three-slot layout use
        // StandardPageFooter or add their own tab stops.
        PageFooter = document.Styles.AddStyle("PageFooter", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.Borders.Top.Color = Colors.LightGray;
                style.ParagraphFormat.Borders.Top.Width = Unit.FromInch(.01);
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.PageFooterFontSize);
            });

        // Inherits the top rule and footer font size from PageFooter and adds the same center and
        // right stops the page header uses.
        StandardPageFooter = document.Styles.AddStyle("StandardPageFooter", PageFooter)
            .Configure(style =>
            {
                style.ParagraphFormat.AddTabStop(contentAreaWidth / 2, TabAlignment.Center);
                style.ParagraphFormat.AddTabStop(contentAreaWidth, TabAlignment.Right);
            });

        GeneralInfoRow = document.Styles.AddStyle("GeneralInfoRow", Normal)
            .Configure(style =>
            {
                // Hanging indent of 35% of the content width. The first line starts at the margin
                // because the indent plus the negative first-line indent is zero. A dotted-leader
                // tab runs to the indent, and wrapped lines align there. With 6.5 in of content
                // the label column is 2.275 in wide.
                var indentSize = contentAreaWidth * 0.35;
                style.ParagraphFormat.LeftIndent = indentSize;
                style.ParagraphFormat.FirstLineIndent = -indentSize;
                style.ParagraphFormat.AddTabStop(indentSize, TabAlignment.Left, TabLeader.Dots);
                style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.1);
            });

        TOCHeader = document.Styles.AddStyle("TOCHeader", Normal)
            .Configure(style =>
            {
                // The Level1 outline level gives the contents heading an entry in the document
                // outline.
                style.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.SectionFontSize);
                style.ParagraphFormat.Font.Bold = true;
                style.ParagraphFormat.LeftIndent = Unit.FromInch(1);
                style.ParagraphFormat.RightIndent = Unit.FromInch(1);
                style.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                style.ParagraphFormat.Font.Bold = true;

                style.ParagraphFormat.Borders.Bottom.Color = Colors.LightGray;
                style.ParagraphFormat.Borders.Bottom.Width = Unit.FromInch(.01);
                style.ParagraphFormat.Borders.DistanceFromBottom = Unit.FromInch(.05);
            });

        TOCItem = document.Styles.AddStyle("TOCItem", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.LeftIndent = Unit.FromInch(0.75);
                style.ParagraphFormat.RightIndent = Unit.FromInch(0.75);
#pragma warning disable CA1305
                // The dotted right-aligned stop sits at content width minus the right indent, e.g.
                // 6.5 - 0.75 = 5.75 in, so page numbers end where the item's text area ends. This
                // reads RightIndent, so it must stay after the line that sets it.
                style.ParagraphFormat.AddTabStop(contentAreaWidth - style.ParagraphFormat.RightIndent, TabAlignment.Right, TabLeader.Dots);
#pragma warning restore CA1305
            });

        SectionHeader = document.Styles.AddStyle("SectionHeader", Normal)
            .Configure(style =>
            {
                // The Level1 outline level makes each section heading an outline entry; SpaceAfter
                // overrides Normal's 0.125 in.
                style.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
                style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.35);
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.SectionFontSize);
                style.ParagraphFormat.Font.Bold = true;
                style.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            });

        // Based on SectionHeader, so bold is inherited while size, alignment and spacing are
        // reset. OutlineLevel goes back to BodyText so subheadings do not join the outline as the
        // parent's Level1 would make them.
        SectionSubHeader = document.Styles.AddStyle("SectionSubHeader", SectionHeader)
            .Configure(style =>
            {
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.SubSectionFontSize);
                style.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                style.ParagraphFormat.Font.Color = Colors.DarkRed;
                style.ParagraphFormat.SpaceBefore = Unit.FromInch(0.15);
                style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.15);
            });

        // KeepWithNext keeps a category heading on the same page as what follows it; the right
        // stop at the full content width lets trailing text sit at the right edge.
        RootCategory = document.Styles.AddStyle("RootCategory", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.Borders.Bottom.Color = Colors.LightGray;
                style.ParagraphFormat.Borders.Bottom.Width = Unit.FromInch(.01);
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.RootCategoryFontSize);
                style.ParagraphFormat.Font.Bold = true;
                style.ParagraphFormat.SpaceBefore = Unit.FromInch(0.3);
                style.ParagraphFormat.KeepWithNext = true;

                style.ParagraphFormat.AddTabStop(contentAreaWidth, TabAlignment.Right);
            });

        SubCategory = document.Styles.AddStyle("SubCategory", Normal)
            .Configure(style =>
            {
                // Sized from HeadingFontSize, one step below the root category's own font size
                // setting.
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.HeadingFontSize);
                style.ParagraphFormat.Font.Bold = true;
                style.ParagraphFormat.KeepWithNext = true;
            });

        LeafCategory = document.Styles.AddStyle("LeafCategory", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.KeepWithNext = true;
                style.ParagraphFormat.Font.Bold = true;
            });

        // Widow control prevents a single line of the paragraph from being left alone across a
        // page break.
        Information = document.Styles.AddStyle("Information", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.125);
                style.ParagraphFormat.WidowControl = true;
            });

        // Red text on yellow shading inside a red border, with 0.05 in between border and text.
        Error = document.Styles.AddStyle("Error", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.SpaceAfter = Unit.FromInch(0.125);
                style.ParagraphFormat.WidowControl = true;
                style.Font.Color = Colors.Red;
                style.ParagraphFormat.Shading.Color = Colors.Yellow;
                style.ParagraphFormat.Borders.Color = Colors.Red;
                style.ParagraphFormat.Borders.Distance = Unit.FromInch(0.05);
            });

        // Bold and kept with the next paragraph so a narrative type name does not end a page apart
        // from its narrative.
        NarrativeType = document.Styles.AddStyle("NarrativeType", Normal)
            .Configure(style =>
            {
                style.ParagraphFormat.Font.Bold = true;
                style.ParagraphFormat.KeepWithNext = true;
            });

        // A 0.64 in hanging indent with a tab stop at the same position: text before the first tab
        // sits at the margin, and everything after it, including wrapped lines, starts at 0.64 in.
        Narrative = document.Styles.AddStyle("Narrative", Normal)
            .Configure(style =>
            {
                var indentSize = Unit.FromInch(0.64);
                style.ParagraphFormat.LeftIndent = indentSize;
                style.ParagraphFormat.FirstLineIndent = -indentSize;
                style.ParagraphFormat.AddTabStop(style.ParagraphFormat.LeftIndent, TabAlignment.Left);
                style.ParagraphFormat.WidowControl = true;
            });
        NarrativePicture = document.Styles.AddStyle("NarrativePicture", Normal)
            .Configure(style =>
            {
                // Uses the smaller image-label font size from the format options.
                style.ParagraphFormat.Font.Size = Unit.FromPoint(printConfiguration.FormatOptions.ImageLabelFontSize);
            });

        BulletedList = document.Styles.AddStyle("BulletedList", Normal)
          .Configure(style =>
          {
              // The same hanging-indent pattern at 0.15 in for a bullet and its text; SpaceAfter 0
              // overrides Normal so list items stack without gaps.
              var indentSize = Unit.FromInch(0.15);
              style.ParagraphFormat.LeftIndent = indentSize;
              style.ParagraphFormat.FirstLineIndent = -indentSize;
              style.ParagraphFormat.AddTabStop(indentSize, TabAlignment.Left);
              style.ParagraphFormat.SpaceAfter = 0;
          }); Hidden = document.Styles.AddStyle("Hidden", Normal)
            .Configure(style =>
            {
                // Hidden: a Level1 outline level with a 0.001 pt transparent font, exact zero line
                // spacing and no space around it. The paragraph still yields an outline entry but
                // takes up practically no visible room; AddSectionHeader uses it for headings
                // hidden on the page.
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
    /// Each style is assigned once in the constructor and is registered in the document under the
    /// same name as its property.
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
