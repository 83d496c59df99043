/*
 * Persists the licenses, affiliations and certifications section, pairing a stored heading with
 * layout figures for logos, profile photos, signatures and spacing. Unlike the other heading-based
 * sections, its DisplayName stays the fixed default whatever the heading holds.
 */
using BriroZo.Core;
using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "licensesAffiliationsCertifications" )]
public sealed class LicensesAffiliationsCertificationsSection : ReportSectionInfo
{
    public static readonly string DefaultDisplayName = "Licenses, Affiliations & Certifications";

    public override string DisplayName => DefaultDisplayName;

    public string Heading
    {
        get => GetProperty<string>() ?? DefaultDisplayName;
        set
        {
            if (SetProperty( value.TrimToNull() ))
            {
                NotifyPropertyChanged( nameof( DisplayName ) );
            }
        }
    }

    /// <summary>
    /// Read through GetProperty like the persisted settings, but marked JsonIgnore, so Json.NET
    /// does not write it from this property; when unset it reads 5.
    /// </summary>
    [JsonIgnore]
    public int AffiliateLogosPerRow
    {
        get => GetProperty(5);
        set => SetProperty(value);
    }

    /// <summary>
    /// Plain auto-properties built from Globals.Inches with the figures shown. They are excluded
    /// from JSON and raise no change notification when set.
    /// </summary>
    [JsonIgnore]
    public DeviceIndependentUnit ProfilePhotoWidth { get; set; } = Globals.Inches( 1.2 );

    [JsonIgnore]
    public DeviceIndependentUnit ProfilePhotoGap { get; set; } = Globals.Inches( 0.15 );

    [JsonIgnore]
    public DeviceIndependentUnit SignatureWidth  { get; set; } = Globals.Inches( 2.0 );

    [JsonIgnore]
    public DeviceIndependentUnit SignatureHeight { get; set; } = Globals.Inches( 0.75 );

    [JsonIgnore]
    public DeviceIndependentUnit InspectorGap    { get; set; } = Globals.Inches( 0.125 );

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<LicensesAffiliationsCertificationsSection>( manager )
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection()
        {
            return new LicensesAffiliationsCertificationsSection();
        }
    }
}
