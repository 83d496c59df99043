/*
 * Holds the general details of an inspection report as observable, validated properties for data
 * binding and JSON persistence. Most values are source-generated observable fields, and those
 * marked Required with NotifyDataErrorInfo are validated as they are set. The two inspector
 * properties are not stored directly: each writes to a LookupRef field that is serialized under
 * the property's own name, and each read resolves that reference against the inspectors of
 * CompanyInfo.Current, so the result depends on which company is current when it is read.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using BriroZo.Core.Media;
using Newtonsoft.Json;

namespace TorraRa.Model;

public partial class GeneralInfo : ObservableAutoValidator
{
    [ObservableProperty, Required, NotifyDataErrorInfo, Display(Name = "Cover Photo")]
    ImageInfo? coverPhoto;
    
    [ObservableProperty, Required, NotifyDataErrorInfo, Display(Name ="Client Name")]
    string? clientName;
    
    [ObservableProperty, Display(Name="File/Report No.:")]
    string? fileReportNo;
    
    [ObservableProperty, Required, NotifyDataErrorInfo, Display(Name="Inspection Address")]
    string? inspectionAddress;
    
    [ObservableProperty] string? clientPhoneNumbers;
    
    [ObservableProperty] string? clientEmailAddresses;
    
    [ObservableProperty, Required, NotifyDataErrorInfo]
    DateTime? inspectionDate;
    
    [ObservableProperty] DateTime? inspectionStartTime;
    
    [ObservableProperty] DateTime? inspectionEndTime;
    
    [ObservableProperty] string? inspectionType;
    
    [ObservableProperty] string? inspectionLevel;
    
    [ObservableProperty] string? weatherConditions;
    
    [ObservableProperty] string? additionalInfo;

    [Required, Display(Name = "Inspected By"), JsonIgnore]
    public Inspector? InspectedBy
    {
        get => InspectedByRef.Get(CompanyInfo.Current.Inspectors);
        set
        {
            InspectedByRef.Set(value);
            OnPropertyChanged();
            // This hand-written property gets no generated validation call, so the Required rule
            // has to be checked here after the change is raised; PeerReviewedBy is not Required
            // and skips this step.
            ValidateProperty(InspectedBy);
        }
    }
    
    /// <summary>
    /// Reusing the property's name as the JSON key keeps the serialized field called InspectedBy
    /// even though only the reference is stored.
    /// </summary>
    [JsonProperty(nameof(InspectedBy))]
    LookupRef<Guid, string, Inspector> InspectedByRef = new ();

    [JsonIgnore]
    public Inspector? PeerReviewedBy
    {
        get => PeerReviewedByRef.Get(CompanyInfo.Current.Inspectors);
        set
        {
            PeerReviewedByRef.Set(value);
            OnPropertyChanged();
        }
    }
    
    [JsonProperty(nameof(PeerReviewedBy))]
    LookupRef<Guid, string, Inspector> PeerReviewedByRef = new ();
    
    [ObservableProperty] 
    Agent? clientAgent = new ();

    [ObservableProperty] 
    string? othersPresent;
}
