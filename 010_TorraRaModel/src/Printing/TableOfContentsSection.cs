/*
 * Describes the table-of-contents section: a heading that doubles as DisplayName, a depth
 * defaulting to 2 and numbering on by default. The nested Generator lets the manager add one
 * section while none is present.
 */
using Newtonsoft.Json;


namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("tableOfContents")]
public sealed class TableOfContentsSection : ReportSectionInfo
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<TableOfContentsSection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection() => new TableOfContentsSection();
    }

    public static readonly string DefaultDisplayName = "Table of Contents";

    public override string DisplayName => Heading;

    public string Heading
    {
        get => GetProperty((string?)null) ?? DefaultDisplayName;
        set
        {
            // Blank headings are stored as null, so DisplayName falls back to "Table of Contents".
            if (SetProperty(StringExtensions.TrimToNull(value)))
                NotifyPropertyChanged(nameof(DisplayName));
        }
    }

    public int TocDepth
    {
        get => GetProperty(2);
        set => SetProperty(value);
    }

    public bool ShowNumbering
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }

}
