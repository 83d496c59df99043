/*
 * Describes the large-images report section: a heading that also serves as DisplayName, the images
 * per row and whether descriptions print, each defaulting in its getter. The nested Generator lets
 * the manager add one while none is present.
 */
namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("largeImages")]
public sealed class LargeImagesSection : ReportSectionInfo
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<LargeImagesSection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection() => new LargeImagesSection();
    }

    public static readonly string DefaultDisplayName = "Large Images";

    public override string DisplayName => Heading;

    public string Heading
    {
        get => GetProperty((string?)null) ?? DefaultDisplayName;
        set
        {
            if (SetProperty(StringExtensions.TrimToNull(value)))
                NotifyPropertyChanged(nameof(DisplayName));
        }
    }

    /// <summary>
    /// Reads 2 until set; any int is stored as given.
    /// </summary>
    public int ImagesPerRow
    {
        get => GetProperty(2);
        set => SetProperty(value);
    }

    public bool IncludeImageDescriptions
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }
}
