/*
 * Describes the general-information report section, whose settings live in ObservableStorage with
 * defaults given in each getter; the nested Generator lets the manager add one while none is
 * present.
 */
namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("generalInfo")]
public sealed class GeneralInfoSection : ReportSectionInfo
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<GeneralInfoSection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection() => new GeneralInfoSection();
    }

    public static readonly string DefaultDisplayName = "General Information";

    public override string DisplayName => Heading;

    public string Heading
    {
        // A blank heading is stored as null by TrimToNull, so the getter falls back to
        // DefaultDisplayName.
        get => GetProperty((string?)null) ?? DefaultDisplayName;
        set
        {
            if (SetProperty(StringExtensions.TrimToNull(value)))
                NotifyPropertyChanged(nameof(DisplayName));
        }
    }

    public bool PrintGeneralFieldNotes
    {
        get => GetProperty(false);
        set => SetProperty(value);
    }
}
