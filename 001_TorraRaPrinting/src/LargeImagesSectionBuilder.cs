/*
 * Prints one large image per paragraph, covering the annotated images of every narrative, each
 * followed by a bold "Image N" caption and optionally its description. The constructor passes
 * autoAddToDocument: false, so Build adds the section to the document itself, and only after
 * finding at least one image. A report with no images therefore gets no section and no header.
 */
using System.Drawing.Imaging;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.DocumentObjectModel.Shapes;
using TorraRa.Core;
using TorraRa.Model;
using TorraRa.Printing.ViewModel;
using static TorraRa.Printing.ReportBuilder;
using Table = MigraDoc.DocumentObjectModel.Tables.Table;
using TextFormat = BriroZo.Printing.TextFormat;

namespace TorraRa.Printing;

public class LargeImagesSectionBuilder: SectionBuilder
{
   private NarrativesViewModel NarrativesViewModel;
   private TorraRa.Model.Printing.LargeImagesSection SectionInfo;

   public LargeImagesSectionBuilder(ReportBuilder ReportBuilder, 
      NarrativesViewModel NarrativesViewModel, 
      TorraRa.Model.Printing.LargeImagesSection SectionInfo): base(
         ReportBuilder, 
         autoAddDefaultSectionFooter: true, 
         autoAddToDocument: false)
   {
      this.NarrativesViewModel = NarrativesViewModel;
      this.SectionInfo = SectionInfo;
   }

   public override void Build()
   {
      // The images of every NarrativeViewModel entry are flattened into one list in narrative
      // order. Entries of other types are skipped by OfType.
      var annotatedImageViewModels =
         NarrativesViewModel
            .OfType<NarrativesViewModel.NarrativeViewModel>()
            .SelectMany(narrativeViewModel => narrativeViewModel.AnnotatedImageViewModels)
            .ToList();

      if (annotatedImageViewModels.Count == 0)
      {
         // No images present, so nothing to print

         return;
      }

      // Added here, after the empty check, because the constructor turned off automatic adding.
      ReportBuilder.Document.Sections.Add(Section);

      AddSectionHeader(SectionInfo.Heading, hiddenOnPage: false);

      // Each image is scaled to at most the content width less 1/8 inch.
      var maximumImageWidth = ContentWidth - Unit.FromInch(0.125);

      foreach (var imageViewModel in annotatedImageViewModels)
      {
         // The annotated rendering is preferred, and the source image is used when
         // AnnotatedImageData is null.
         var imageInfo = MigraDocImageUtil.MakeImageInfo(imageViewModel.AnnotatedImage.AnnotatedImageData ?? imageViewModel.AnnotatedImage.SourceImageData);
         
         var annotationParagraph = Section.AddParagraph();
         // KeepTogether keeps the image, caption and description in one paragraph on the same
         // page.
         annotationParagraph.Format.KeepTogether = true;

         annotationParagraph.AddImage(imageInfo, maximumImageWidth, null, imageViewModel.AnnotatedImage.Rotation, ImageFormat.Jpeg);
         
         annotationParagraph.AddLineBreak();
         
         // For example, image number 3 captioned "Roof" prints a bold "Image 3" followed by plain
         // ": Roof".
         var captionText = $"Image {imageViewModel.ImageNumber}";

         annotationParagraph.AddFormattedText(captionText, MigraDoc.DocumentObjectModel.TextFormat.Bold);

         var caption = imageViewModel.AnnotatedImage.Caption;
         
         if (caption != null)
         {
            annotationParagraph.AddText($": {caption}");
         }
         
         // The description goes on its own line, and only when the section asks for descriptions
         // and one exists.
         if (SectionInfo.IncludeImageDescriptions)
         {
            var description = imageViewModel.AnnotatedImage.Description;

            if (description != null)
            {
               annotationParagraph.AddLineBreak();
               annotationParagraph.AddText(description);
            }
         }
      }
   }
}
