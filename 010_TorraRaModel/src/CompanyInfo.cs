/*
 * Holds the company's details (name, logo, tagline, address, contact strings, about text and
 * inspectors) as observable properties on a file-based validating base class. Name and Address are
 * required, and validation runs after construction and again after deserialization. The static
 * Current instance is tied to CompanyInfo.settings in the user's local data folder.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using BriroZo.Core.Media;
using BriroZo.Core.Persistence;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace TorraRa.Model;

public partial class CompanyInfo : FileBasedObservableValidator<CompanyInfo>
{
    [OnDeserialized]
    void OnDeserialized(StreamingContext context)
    {
        // Revalidates once deserialized values are in place, so the required-field errors match
        // the loaded data rather than the earlier state.
        ValidateAllProperties();
    }

    /// <summary>
    /// With the default Required settings, a null, empty or whitespace-only Name is reported as an
    /// error through the data-error notification.
    /// </summary>
    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Required]
    public partial string Name { get; set; }

    [ObservableProperty]
    public partial ImageInfo? Logo { get; set; }

    [ObservableProperty]
    public partial string? Tagline { get; set; }

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Required]
    public partial string Address { get; set; }

    [ObservableProperty]
    public partial string? PhoneNumbers { get; set; }

    [ObservableProperty]
    public partial string? EmailAddresses { get; set; }

    [ObservableProperty]
    public partial string? WebSites { get; set; }

    [ObservableProperty]
    public partial string? About { get; set; }

    public InspectorCollection Inspectors { get; } = new();

    public CompanyInfo(FileInfo persistenceFile) : base(persistenceFile)
    {
        ValidateAllProperties();
    }

    /// <summary>
    /// A public static field built once when the type is first used, and it can be reassigned.
    /// </summary>
    public static CompanyInfo Current = new(BriroZo.Core.ApplicationInfo.UserLocalDataFolder.GetFile("CompanyInfo.settings"));
}
