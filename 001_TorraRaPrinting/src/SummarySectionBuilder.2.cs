/*
 * Fills a summary section with narratives filtered by the narrative types chosen in the
 * SummarySection settings. Build writes the header and the optional description, and stops after
 * one explanatory line when no types are chosen or nothing matches. Otherwise it walks the list
 * from NarrativesViewModel.Summarized, writing category titles and narratives in that order. Each
 * narrative becomes one Narrative-styled paragraph whose type-name case, text and colour follow
 * the section settings, optionally followed by a table laid out for its images.
 */
using BriroZo.Core.CustomRanges;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;

namespace TorraRa.Printing;

public class SummarySectionBuilder : SectionBuilder
{
  /// <summary>
  /// The section joins the document as soon as it is created, and it gets the default footer.
  /// </summary>
  public SummarySectionBuilder(ReportBuilder ReportBuilder, NarrativesViewModel NarrativesViewModel, SummarySection SectionInfo) : base(ReportBuilder, autoAddToDocument: true)
  {
    NarrativesViewModel_ = NarrativesViewModel;
    SectionInfo_ = SectionInfo;
  }

  NarrativesViewModel NarrativesViewModel_;
  SummarySection SectionInfo_;

  public override void Build()
  {
    AddSectionHeader(SectionInfo_.Heading);

    var description = SectionInfo_.Description;
    if (description is not null) Section.AddParagraph(description, ReportBuilder.Styles.Information);

    var type_names = SectionInfo_.NarrativeTypes;

    if ( type_names.Count == 0 )
    {
      Section.AddParagraph("You have not specified any narrative types for the summary report.", ReportBuilder.Styles.Normal);
      return;
    }

    var sorted_list = NarrativesViewModel_.Summarized( type_names );

    if ( sorted_list.Count == 0 )
    {
      Section.AddParagraph("No narratives match the specified narrative types for the summary report", ReportBuilder.Styles.Normal);
      return;
    }

    foreach ( var item in sorted_list )
    {
      // Items of any other type are skipped.
      switch (item)
      {
        case NarrativesViewModel.CategoryViewModel leafCategoryViewModel:
          AddCategory(leafCategoryViewModel);
          break;
        case NarrativesViewModel.NarrativeViewModel narrativeViewModel:
          AddNarrative(narrativeViewModel, SectionInfo_);
          break;
      }
    }
  }

  private void AddCategory( NarrativesViewModel.CategoryViewModel leafCategoryViewModel )
  {
    Section.AddParagraph(leafCategoryViewModel.Title, ReportBuilder.Styles.LeafCategory);
  }

  private void AddNarrative( NarrativesViewModel.NarrativeViewModel narrativeViewModel, SummarySection summarySection )
  {
    var narrative			= narrativeViewModel.Narrative;
    var type_color		= narrativeViewModel.NarrativeType.ColorInfo.ToMigraDocColor();

    // The trailing tab moves the type name and text to the Narrative style's 0.64 in tab stop,
    // leaving the location in the hanging first-line area.
    var paragraph   = Section.AddParagraph(narrativeViewModel.Location + "\t", ReportBuilder.Styles.Narrative);
    
    var name        = summarySection.CapitalizeNarrativeTypeNames ? narrative.NarrativeTypeName.ToUpper() : narrative.NarrativeTypeName;
    // Summarized mode always uses Summary; any other mode uses FullText and falls back to Summary
    // when FullText is null.
    var text        = summarySection.NarrativeTextStyle == NarrativeTextStyle.Summarized ? narrative.Summary : narrative.FullText ?? narrative.Summary;

    var type_tag    = paragraph.AddFormattedText($"{name}: ", TextFormat.Bold);
    var type_text   = paragraph.AddFormattedText(text);

    // TypeColored colours only the bold type name, and WholeColored colours both the name and the
    // text; Uncolored and any other value keep the style's colour.
    switch (summarySection.NarrativeColorStyle)
    {
      case NarrativeColorStyle.TypeColored:
        type_tag.Color = type_color;
        break;
      case NarrativeColorStyle.WholeColored:
        type_tag.Color = type_color;
        type_text.Color = type_color;
        break;
      case NarrativeColorStyle.Uncolored:  // Text is uncolored, leave default
      default:
        break;
    }

    if (summarySection.ImagesPerRow > 0)
    {
      var hasPictures = AddNarrativePictures(narrativeViewModel.AnnotatedImageViewModels, summarySection);
      // True only when a picture table follows, which keeps the narrative on the same page as its
      // images; left untouched when ImagesPerRow is zero or less.
      paragraph.Format.KeepWithNext = hasPictures;
    }
  }

  private bool AddNarrativePictures(AnnotatedImageViewModelCollection annotatedImageViewModels, SummarySection summarySection)
  {
    // With no images, nothing is added and false keeps the narrative from being tied to the next
    // paragraph.
    if ( annotatedImageViewModels.Count == 0 ) return false;

    var images_per_row = summarySection.ImagesPerRow;

    var column_gap = Unit.FromInch(0.25);

    var paragraphFormat = ReportBuilder.Styles.Narrative.ParagraphFormat;
    // Columns share the narrative's indented width, with a 0.25 in gap between columns but none
    // after the last: column width is (width + gap) / n and image width is the column width less
    // the gap. For example, 5.86 in and 3 per row give columns of about 2.037 in and images of
    // about 1.787 in, and 2 × 2.037 + 1.787 = 5.86.
    var indented_width  = ContentWidth - paragraphFormat.LeftIndent - paragraphFormat.RightIndent;
    var column_width    = (indented_width + column_gap) / images_per_row;
    var image_width     = column_width - column_gap;
    // Image width expressed in pixels at ReportBuilder.ImagePPI.
    var image_width_px  = (Unit.FromPoint( image_width ) ).InPixels(ReportBuilder.ImagePPI);

    var table = Section.AddTable();
    // Rows start at the narrative's left indent and cell padding is zeroed, so the images line up
    // with the narrative text and only the column settings control spacing.
    table.Rows.LeftIndent = paragraphFormat.LeftIndent;

    table.LeftPadding   = 0;
    table.TopPadding    = 0;
    table.RightPadding  = 0;
    table.BottomPadding = 0;

    foreach (var i in Definitions.Range(1, images_per_row, true))
    {
      // Each column except the one numbered images_per_row is column_width wide with the gap as
      // right padding. That last column is narrowed by the gap and has no padding, so the row ends
      // at the right edge of the indented width.
      var column = table.AddColumn();
      (column.Width, column.RightPadding) = i != images_per_row ? (column_width, column_gap) : (column_width - column_gap, 0);
    }

    foreach (var (i, annotatedImageViewModel) in annotatedImageViewModels.Enumerated())
    {
    }

    // Reached whenever at least one image was present.
    return true;
  }
}
