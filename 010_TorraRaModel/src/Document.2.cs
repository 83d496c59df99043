using Newtonsoft.Json;
using BriroZo.Core;

namespace TorraRa.Model;

public abstract class Document : BriroZo.Core.ObservableStorage
{
	/// <summary>
	/// Gets or sets the name of the Document.
	/// </summary>
	/// <value>
	/// The name of the Document.
	/// </value>
	// No [JsonProperty] here as we want to be able to customize the serialization.
	public string Name
	{
		get => GetProperty<string?>() ?? throw new BriroZo.Core.Exceptions.PropertyNotInitializedException(nameof(Name));
		set => SetProperty(value);
	}

	public override string ToString() => $"{this.GetType().Name}: {Name}";

	[JsonIgnore]
	public DocumentCollection? OwningCollection { get; internal set; }

	[JsonIgnore]
	public Context? Context => OwningCollection?.Context;

	protected Document() { }
}
