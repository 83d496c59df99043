/*
 * Names one print setup that bundles format options with an ordered collection of report sections.
 * The collection is created with a back-reference to this object, which is how sections and
 * generators reach Context.
 */
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using Newtonsoft.Json;

namespace TorraRa.Model.Printing;

public class PrintConfiguration : ObservableStorage
{
    public PrintConfiguration()
    {
        Name = "Print Configuration";
        ReportSections = new ReportSectionCollection( this );
    }

    public FormatOptions FormatOptions { get; } = new();

    public ReportSectionCollection ReportSections { get; }

    [JsonIgnore]
    public PrintConfigurationCollection? OwningCollection { get; internal set; }

    [JsonIgnore]
    public Context? Context => OwningCollection?.Context;

    public string Name
    {
        // Throws when nothing is stored; the constructor's default name normally prevents that.
        get => GetProperty<string>() ?? throw new PropertyNotInitializedException( nameof( Name ) );
        set => SetProperty( value );
    }

    [JsonIgnore]
    public bool IsExpanded
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }
}
