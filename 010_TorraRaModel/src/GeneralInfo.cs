/*
 * Holds the general details of an inspection report, and validates the required fields as they
 * change. The inspector choices are stored as lookup references and resolved against the current
 * company's inspector list on every read. Only those references are serialized, under the
 * InspectedBy and PeerReviewedBy names. Before serialization, each reference that resolves is set
 * again from the resolved inspector.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using CommunityToolkit.Mvvm.ComponentModel;

using BriroZo.Core;
using BriroZo.Core.Media;

using Newtonsoft.Json;

namespace TorraRa.Model;

public partial class GeneralInfo : ObservableAutoValidator
{
    #region Properties

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    [Display( Name = "Cover Photo" )]
    private ImageInfo coverPhoto;

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    [Display( Name = "Client Name" )]
    private string clientName;

    [ObservableProperty] [Display( Name = "File/Report No.:" )]
    private string fileReportNo;

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    [Display( Name = "Inspection Address" )]
    private string inspectionAddress;

    [ObservableProperty] private string clientPhoneNumbers;
    [ObservableProperty] private string clientEmailAddresses;

    [ObservableProperty]
    [Required]
    [NotifyDataErrorInfo]
    private DateTime? inspectionDate;

    [ObservableProperty]
    private DateTime? inspectionStartTime;

    [ObservableProperty]
    private DateTime? inspectionEndTime;

    [ObservableProperty]
    private string inspectionType;

    [ObservableProperty]
    private string inspectionLevel;

    [JsonIgnore]
    [Required]
    [Display( Name = "Inspected By" )]
    public Inspector InspectedBy
    {
        // Resolves the stored reference against CompanyInfo.Current.Inspectors each time, so a
        // change to that list changes what this returns.
        get => InspectedByRef.Get( CompanyInfo.Current.Inspectors );
        set
        {
            InspectedByRef.Set( value );
            OnPropertyChanged();
            // Validation uses the value read back through the lookup, so Required checks what the
            // getter will return.
            ValidateProperty( InspectedBy );
        }
    }

    [JsonIgnore]
    public Inspector PeerReviewedBy
    {
        get => PeerReviewedByRef.Get( CompanyInfo.Current.Inspectors );
        set
        {
            PeerReviewedByRef.Set( value );
            // Unlike InspectedBy, this setter runs no validation.
            OnPropertyChanged();
        }
    }

    [ObservableProperty] private string weatherConditions;
    [ObservableProperty] private string additionalInfo;

    /// <summary>
    /// Starts with an empty agent rather than null.
    /// </summary>
    [ObservableProperty]
    private Agent clientAgent = new();

    [ObservableProperty]
    private string othersPresent;

    [ObservableProperty]
    private string notes;

    #endregion

    [JsonProperty( "InspectedBy" )]
    private LookupRef<Guid, string, Inspector> InspectedByRef = new();

    [JsonProperty( "PeerReviewedBy" )]
    private LookupRef<Guid, string, Inspector> PeerReviewedByRef = new();

    #region Public Methods

    /// <summary>
    /// Clears the peer reviewer when it is the same inspector as InspectedBy; nothing changes while
    /// InspectedBy is null.
    /// </summary>
    public void Validate()
    {
        var inspectedBy = InspectedBy;
        if( inspectedBy != null && PeerReviewedBy == inspectedBy )
            PeerReviewedBy = null;
    }

    #endregion

    #region Overrides / Event handlers

    [OnSerializing]
    private void OnSerializing( StreamingContext context )
    {
        var inspectors = CompanyInfo.Current.Inspectors;
        // Setting a resolved reference again refreshes what gets written; a reference that
        // resolves to null is written unchanged.
        if( InspectedByRef.Get( inspectors ) is { } inspector )
            InspectedByRef.Set( inspector );

        if( PeerReviewedByRef.Get( inspectors ) is { } peerReviewer )
            PeerReviewedByRef.Set( peerReviewer );
    }

    #endregion
}
