/*
 * Collects every annotated image from all narratives and lays each out as a single kept-together
 * paragraph. Each paragraph holds the image, a bold "Image N" label with an optional caption, and,
 * when the section asks for it, the image description. If no narrative has images, the section and
 * its header are never added to the document.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;

namespace TorraRa.Printing;

public class LargeImagesSectionBuilder(
	ReportBuilder ReportBuilder,
	NarrativesViewModel NarrativesViewModel,
	LargeImagesSection SectionInfo) : SectionBuilder(ReportBuilder, true, false) {
	public override void Build() {
		var images = NarrativesViewModel
			.OfType<NarrativesViewModel.NarrativeViewModel>()
			.SelectMany(narrativeViewModel => narrativeViewModel.AnnotatedImageViewModels)
			.ToList();

		// Returning before the section is added keeps an imageless report free of an empty, headed
		// section.
		if(images.Count == 0) return;

		ReportBuilder.Document.Sections.Add(Section);

		AddSectionHeader(SectionInfo.Heading);

		// For example, a 7 inch content width gives 6.875 inch images.
		Unit imageWidth = ContentWidth - Unit.FromInch(0.125);

		foreach(AnnotatedImageViewModel image in images) {
			// The annotated rendering wins; the plain source image is the fallback.
			byte[] imageData = image.AnnotatedImage.AnnotatedImageData ?? image.AnnotatedImage.SourceImageData;
			var imageInfo = imageData.MakeImageInfo();

			var paragraph = Section.AddParagraph();
			paragraph.Format.KeepTogether = true;

			paragraph.AddImage(imageInfo, imageWidth, null, image.AnnotatedImage.Rotation, System.Drawing.Imaging.ImageFormat.Jpeg);

			paragraph.AddLineBreak();

			string imageLabel = $"Image {image.ImageNumber}";
			paragraph.AddFormattedText(imageLabel, TextFormat.Bold);

			string? caption = image.AnnotatedImage.Caption;
			if(caption != null)
				paragraph.AddText(": " + caption);

			if(SectionInfo.IncludeImageDescriptions && image.AnnotatedImage.Description is { } description) {
				paragraph.AddLineBreak();
				paragraph.AddText(description);
			}
		}
	}
}
