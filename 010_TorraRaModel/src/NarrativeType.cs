/*
 * Defines a named, coloured category for narratives, stored through ObservableStorage property
 * accessors, with a Guid identity that is serialized as a JSON property. An unset Name reads as
 * "[Not Set]" and an unset ColorInfo reads as black. MakeDefaults builds one fresh instance for
 * each entry in DefaultInfos.
 */
using System.ComponentModel;

using Newtonsoft.Json;

using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Media;

namespace TorraRa.Model;

[Description("Narrative Type")]
public class NarrativeType : ObservableStorage, IIdentifiable<Guid>, LookupRef<Guid, string, NarrativeType>.Item
{
	[JsonProperty()]
	public Guid Id { get; private set; } = Guid.NewGuid();

	/// <summary>
	/// Defaults to true and can be set only in an initializer inside this assembly.
	/// </summary>
	public bool IsDefined { get; internal init; } = true;


	public NarrativeType(string name, string? description = default, ColorInfo? colorInfo = default)
	{
		Name = name;
		Description = description;
		// A null colorInfo becomes ColorInfo.Black, the same fallback the getter uses.
		ColorInfo = colorInfo ?? ColorInfo.Black;
	}

	public string Name
	{
		get => GetProperty<string>() ?? "[Not Set]";
		set => SetProperty(value);
	}

	public string? Description
	{
		get => GetProperty<string>();
		set => SetProperty(value);
	}

	public ColorInfo ColorInfo
	{
		get => GetProperty<ColorInfo>() ?? ColorInfo.Black;
		set => SetProperty(value);
	}

	public override string ToString() => this.BuildDescription(false, ("Name", Name), ("Description", Description ?? string.Empty), ("ColorInfo", ColorInfo));
	
	/// <summary>
	/// The lookup reference shows Name, so an unset name is displayed as "[Not Set]".
	/// </summary>
	string LookupRef<Guid, string, NarrativeType>.Item.LookupRef_DisplayValue => Name;

	/// <summary>
	/// Each call creates new objects with new Guids, so two calls give types that match by name but
	/// not by Id.
	/// </summary>
	public static IEnumerable<NarrativeType> MakeDefaults() => DefaultInfos.Select(di => new NarrativeType(di.Name, di.Description, di.ColorInfo));

	public static readonly DefaultInfo[] DefaultInfos =
	[
		new("Informational", "This is used for general information", ColorInfo.Black),
		new("Functional", "This indicates the component or system is in a functional state", ColorInfo.DarkBlue),
		new("Needs Service", "The component or system is in need of service but is otherwise functional", ColorInfo.Orange),
		new("Passed", "The system or component passed requirements to be functional", ColorInfo.DarkGreen),
		new("Failed", "The system or component did not pass requirements to be functional", ColorInfo.DarkRed),
		new("Critical", "The system or component are in a critical state and need immediate attention", ColorInfo.Red)
	];


	public record struct DefaultInfo(string Name, string Description, ColorInfo ColorInfo) { }
}
