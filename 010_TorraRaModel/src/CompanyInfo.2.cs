/*
 * Holds the user's company details as observable properties that CommunityToolkit generates from
 * the private fields, and persists them to a settings file in the user's local data folder.
 * Validation runs when an instance is built and again after it is deserialized, so required-field
 * errors show up before any edit.
 */
#region

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using BriroZo.Core.Media;
using BriroZo.Core.Persistence;

#endregion

namespace TorraRa.Model;

/// <summary>
///     Singleton. Represents the user's company information.
/// </summary>
public partial class CompanyInfo : FileBasedObservableValidator<CompanyInfo>
{
    /// <summary>
    /// With [Required] and [NotifyDataErrorInfo], the generated Name setter validates on every
    /// change, so a null or empty name raises an error right away; Address below works the same
    /// way.
    /// </summary>
    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    private string name;

    [ObservableProperty]
    private ImageInfo logo;

    [ObservableProperty]
    private string tagline;

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    private string address;

    [ObservableProperty]
    private string phoneNumbers;

    [ObservableProperty]
    private string emailAddresses;

    [ObservableProperty]
    private string webSites;

    [ObservableProperty]
    private string about;

    /// <summary>
    /// Loaded values may not pass through the generated setters, so every property is validated
    /// again once deserialization ends.
    /// </summary>
    [OnDeserialized]
    void OnDeserialized(StreamingContext context) => ValidateAllProperties();

    public InspectorCollection Inspectors { get; } = new();

    public CompanyInfo(FileInfo persistenceFile) : base(persistenceFile) => ValidateAllProperties();

    /// <summary>
    /// Created when the type is first used, bound to the CompanyInfo.settings file.
    /// </summary>
    public static CompanyInfo Current = new(ApplicationInfo.UserLocalDataFolder
                                                        .GetFile("CompanyInfo.settings"));
}
