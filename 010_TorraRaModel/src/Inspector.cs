/*
 * Defines an inspector with a persisted Guid identity and observable contact, credential and image
 * fields. Some fields are validated, and the inspector's name serves as its display value when it
 * acts as a lookup item.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Media;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace TorraRa.Model;

public partial class Inspector :
    ObservableAutoValidator,
    IIdentifiable<Guid>,
    LookupRef<Guid, string, Inspector>.Item

{
    #region LookupRef

    string LookupRef<Guid, string, Inspector>.Item.LookupRef_DisplayValue => Name;

    #endregion



    /// <summary>
    /// Id is assigned once at construction. The JsonProperty attribute lets deserialization restore
    /// a saved Id through the private setter.
    /// </summary>
    [JsonProperty]
    public Guid Id { get; private set; } = Guid.NewGuid();

    /// <summary>
    /// Name, phone numbers and email addresses are Required with NotifyDataErrorInfo, so setting
    /// them to null or empty text raises validation errors.
    /// </summary>
    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    private string? name;

    [ObservableProperty]
    private ImageInfo? profilePhoto;

    [ObservableProperty]
    private ImageInfo? signatureImage;

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    [Display(Name = "Phone Numbers")]
    private string? phoneNumbers;

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    [Display(Name = "Email Addresses")]
    private string? emailAddresses;

    [ObservableProperty] private string? licenses;

    [ObservableProperty] private string? certifications;

    [ObservableProperty] private string? affiliations;

    [ObservableProperty] private ObservableCollection<ImageInfo> affiliateLogos = [];
}
