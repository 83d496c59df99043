/*
 * A named, coloured classification for narratives, with a Guid id created per instance, and name,
 * description and colour held in base storage through GetProperty and SetProperty. Name and
 * ColorInfo never read back as null, because they fall back to "[Not Set]" and black. Through the
 * lookup item interface, its name serves as the display value of a NarrativeTypeLookupRef. A fixed
 * table of six default entries can be turned into fresh instances with MakeDefaults.
 */
using BriroZo.Core;
using BriroZo.Core.Attributes;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Json;
using BriroZo.Core.Media;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TorraRa.Model;

/// <summary>
/// Narrative Type
/// </summary>
[Description("Narrative Type")]
public class NarrativeType : ObservableStorage, IIdentifiable<Guid>, NarrativeTypeLookupRef.Item
{
    /// <summary>
    /// A new Guid is created for each instance, and JsonProperty lets deserialization replace it
    /// with the stored id despite the private setter.
    /// </summary>
    [JsonProperty]
    public Guid Id { get; private set; } = Guid.NewGuid();

    /// <summary>
    /// Indicates whether the <see cref="NarrativeType"/> was explicitly defined within the json.  Default is <c>true</c>.
    /// </summary>
    public bool IsDefined { get; internal init; } = true;

    #region Construction

    /// <summary>
    /// A null colour falls back to black, and the name is stored as given.
    /// </summary>
    public NarrativeType(string name, string? description = null, ColorInfo? colorInfo = null)
    {
        Name = name;
        Description = description;
        ColorInfo = colorInfo ?? ColorInfo.Black;
    }

    #endregion Construction

    #region Properties

    /// <summary>
    /// Name of the <see cref="NarrativeType"/>
    /// </summary>
    public string Name { get => GetProperty<string?>() ?? "[Not Set]"; set => SetProperty(value); }

    /// <summary>
    /// Description of the <see cref="NarrativeType"/>.
    /// </summary>
    public string? Description { get => GetProperty<string?>(); set => SetProperty(value); }

    /// <summary>
    /// Color of the <see cref="NarrativeType"/>
    /// </summary>
    public ColorInfo ColorInfo { get => GetProperty<ColorInfo?>() ?? ColorInfo.Black; set => SetProperty(value); }

    #endregion Properties

    #region Base Class Overrides

    /// <summary>
    /// A null description is written as an empty string.
    /// </summary>
    public override string ToString() => this.BuildDescription(false, (nameof(Name), Name), (nameof(Description), Description ?? string.Empty), (nameof(ColorInfo), ColorInfo));

    #endregion Base Class Overrides

    #region Implemented Interfaces

    #region NarrativeTypeLookupRef.Item

    /// <summary>
    /// Exposes Name as the display value that NarrativeTypeLookupRef uses for this type.
    /// </summary>
    string NarrativeTypeLookupRef.Item.LookupRef_DisplayValue => Name;

    #endregion NarrativeTypeLookupRef.Item

    #endregion Implemented Interfaces

    #region Default Narrative Types

    /// <summary>
    /// Plain data for one default type; the declared properties take their initial values from the
    /// positional parameters.
    /// </summary>
    public record struct DefaultInfo(string Name, string? Description, ColorInfo ColorInfo)
    {
        public string Name { get; set; } = Name;
        public string? Description { get; set; } = Description;
        public ColorInfo ColorInfo { get; set; } = ColorInfo;
    }

    /// <summary>
    /// The array reference is readonly, but its elements are mutable structs, so editing an entry
    /// in place changes what later MakeDefaults calls produce.
    /// </summary>
    public static readonly DefaultInfo[] DefaultInfos =
    [
        new(Name: "Informational", Description: "This is used for general information", ColorInfo: ColorInfo.Black),
        new(Name: "Functional", Description: "This indicates the component or system is in a functional state", ColorInfo: ColorInfo.DarkBlue),
        new(Name: "Needs Service", Description: "The component or system is in need of service but is otherwise functional", ColorInfo: ColorInfo.Orange),
        new(Name: "Passed", Description: "The system or component passed requirements to be functional", ColorInfo: ColorInfo.DarkGreen),
        new(Name: "Failed", Description: "The system or component did not pass requirements to be functional", ColorInfo: ColorInfo.DarkRed),
        new(Name: "Critical", Description: "The system or component are in a critical state and need immediate attention", ColorInfo: ColorInfo.Red)
   ];

    /// <summary>
    /// Evaluated lazily, so each enumeration builds new instances with new Guids, and enumerating
    /// twice yields different objects.
    /// </summary>
    public static IEnumerable<NarrativeType> MakeDefaults() => DefaultInfos.Select(di => new NarrativeType(di.Name, di.Description, di.ColorInfo));
    #endregion Default Narrative Types
}
