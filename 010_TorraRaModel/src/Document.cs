/*
 * Base for named, observable documents: Name throws until set, and OwningCollection, which
 * DocumentCollection assigns and which yields Context, stays out of JSON.
 */
using System.Collections.Immutable;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorraRa.Model;

public abstract class Document : BriroZo.Core.ObservableStorage
{
    public string Name
    {
        get => GetProperty<string>() ?? throw new PropertyNotInitializedException(nameof(Name));
        set => SetProperty(value);
    }

    public override string ToString()
    {
        return $"{GetType().Name}: {Name}";
    }

    [JsonIgnore]
    public DocumentCollection? OwningCollection { get; internal set; }

    [JsonIgnore]
    public Context? Context => OwningCollection?.Context;
}
