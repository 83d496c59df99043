/*
 * A named print setup that owns its ordered report sections. Context is reached through the
 * collection holding the configuration, so it is null until the configuration is added to a
 * PrintConfigurationCollection.
 */
using Newtonsoft.Json;

using Serilog;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace TorraRa.Model.Printing;

public class PrintConfiguration : BriroZo.Core.ObservableStorage
{
    [JsonIgnore] public FormatOptions FormatOptions { get; } = new();

    public PrintConfiguration()
    {
        Name = "Print Configuration";
        // Name gets a value here so its getter, which throws on null, works from construction
        // onward; ReportSections keeps a back-reference to this configuration.
        ReportSections = new(this);
    }

    public ReportSectionCollection ReportSections { get; }


    // Note: This is a pointer to popluate at runtime. Don't serialize it.
    [JsonIgnore] public PrintConfigurationCollection? OwningCollection { get; internal set; }

    [JsonIgnore] public Context? Context => OwningCollection?.Context;

    public string Name
    {
        get => GetProperty((string?)null) ?? throw new BriroZo.Core.Exceptions.PropertyNotInitializedException(nameof(Name));
        set => SetProperty(value);
    }

    [JsonIgnore] public bool IsExpanded
    {
        get => GetProperty(true);
        set => SetProperty(value);
    }
}
