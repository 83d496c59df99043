/*
 * Describes an inspector as an observable, validated object with a stable Guid identity, and
 * supplies a collection that keeps inspector names unique. The Id is created once and read back
 * through its private setter on deserialization, so a loaded inspector keeps the identity that
 * LookupRef references rely on to find it again. InspectorCollection renames any inserted
 * inspector with a non-blank name against the names already present, ignoring case under the
 * current culture.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Media;
using Newtonsoft.Json;

namespace TorraRa.Model;

public partial class Inspector : ObservableAutoValidator, IIdentifiable<Guid>, LookupRef<Guid, string, Inspector>.Item
{
    [ObservableProperty,Required]
    [NotifyDataErrorInfo]
    string? name;

    [JsonProperty]
    public Guid Id { get; private set; } = Guid.NewGuid();

    [ObservableProperty]
    ImageInfo? profilePhoto;
    
    [ObservableProperty]
    ImageInfo? signatureImage;
    
    [ObservableProperty, Required, NotifyDataErrorInfo, Display(Name = "Phone Numbers")]
    string? phoneNumbers;
    
    [ObservableProperty, Required, NotifyDataErrorInfo, Display(Name = "Email Addresses")]
    string? emailAddresses;
    
    [ObservableProperty]
    string? licenses;
    
    [ObservableProperty]
    string? certifications;

    [ObservableProperty]
    string? affiliations;
    
    [ObservableProperty]
    ObservableCollection<ImageInfo> affiliateLogos = [];

    string LookupRef<Guid, string, Inspector>.Item.LookupRef_DisplayValue => Name;
}

public class InspectorCollection : ObservableCollection<Inspector>
{
    protected override void InsertItem(int index, Inspector inspector)
    {
        if (!string.IsNullOrWhiteSpace(inspector.Name))
        {
            // OfType<string> drops inspectors whose Name is null, so they take no part in the
            // comparison.
            var existingNames = this.Select(x => x.Name).OfType<string>();
            inspector.Name = inspector.Name.MakeUnique(existingNames, StringComparison.CurrentCultureIgnoreCase);
        }
        
        base.InsertItem(index, inspector);
    }
}
