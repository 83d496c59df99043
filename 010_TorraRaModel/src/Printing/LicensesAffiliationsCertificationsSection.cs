/*
 * Describes the licenses, affiliations and certifications section. The heading, photo flag and
 * logos-per-row count live in ObservableStorage with getter defaults of true and 6. The five
 * layout measurements are ordinary auto-properties instead, so they raise no change notification
 * and every new or loaded instance starts from 1.2, 0.15, 2.0, 0.75 and 0.125 inches. The nested
 * Generator lets the manager add one section while none is present.
 */
using Newtonsoft.Json;


namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("licensesAffiliationsCertifications")]
public sealed class LicensesAffiliationsCertificationsSection : ReportSectionInfo
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<LicensesAffiliationsCertificationsSection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection() => new LicensesAffiliationsCertificationsSection();
    }

    public static readonly string DefaultDisplayName = "Licenses, Affiliations & Certifications";

    /// <summary>
    /// DisplayName stays DefaultDisplayName whatever Heading holds.
    /// </summary>
    public override string DisplayName => DefaultDisplayName;

    public string Heading
    {
        // A blank or whitespace heading is stored as null by TrimToNull, so reading falls back to
        // DefaultDisplayName.
        get => GetProperty((string?)null) ?? DefaultDisplayName;
        set
        {
            if (SetProperty(StringExtensions.TrimToNull(value)))
                NotifyPropertyChanged(nameof(DisplayName));
        }
    }

    public bool PrintInspectorPhoto
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }

    public int AffiliateLogosPerRow
    {
        get => GetProperty(6);
        set => SetProperty(value);
    }

    /// <summary>Width of the inspector profile photo. Not persisted.</summary>
    [JsonIgnore]
    public BriroZo.Core.DeviceIndependentUnit ProfilePhotoWidth { get; set; } = BriroZo.Core.Globals.Inches(1.2);

    /// <summary>Gap between photo and inspector text. Not persisted.</summary>
    [JsonIgnore]
    public BriroZo.Core.DeviceIndependentUnit ProfilePhotoGap { get; set; } = BriroZo.Core.Globals.Inches(0.15);

    /// <summary>Width of the signature image. Not persisted.</summary>
    [JsonIgnore]
    public BriroZo.Core.DeviceIndependentUnit SignatureWidth { get; set; } = BriroZo.Core.Globals.Inches(2.0);

    /// <summary>Height of the signature image. Not persisted.</summary>
    [JsonIgnore]
    public BriroZo.Core.DeviceIndependentUnit SignatureHeight { get; set; } = BriroZo.Core.Globals.Inches(0.75);

    /// <summary>Space between inspector blocks. Not persisted.</summary>
    [JsonIgnore]
    public BriroZo.Core.DeviceIndependentUnit InspectorGap { get; set; } = BriroZo.Core.Globals.Inches(0.125);
}
