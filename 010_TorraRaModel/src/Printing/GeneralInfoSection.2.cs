/*
 * Persists the general-information section, whose only setting is a heading that also serves as
 * its display name; its Generator allows one such section per configuration.
 */
using BriroZo.Core.Json;
using BriroZo.Core;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "generalInfo" )]
public sealed class GeneralInfoSection : ReportSectionInfo
{
    public static readonly string DefaultDisplayName = "General Information";

    public override string DisplayName => Heading;

    public string Heading
    {
        get => GetProperty<string>() ?? DefaultDisplayName;
        set
        {
            // DisplayName returns Heading, so its change is raised only when SetProperty reports
            // that the stored heading changed.
            if (SetProperty( value.TrimToNull() ))
            {
                NotifyPropertyChanged( nameof( DisplayName ) );
            }
        }
    }

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<GeneralInfoSection>( manager )
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection()
        {
            return new GeneralInfoSection();
        }
    }
}
