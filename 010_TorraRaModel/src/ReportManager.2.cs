/*
 * Creates and saves a new report seeded from a library.
 */
using BriroZo.Core;
using BriroZo.Core.Settings;
using BriroZo.Windows;
using BriroZo.Windows.InputDialogs;
using Newtonsoft.Json;
using Serilog;

namespace TorraRa.Model;

public sealed class ReportManager : ContextManager<Report, ReportManager>
{
    public Report CreateReport( string reportName, Library library, string? notes = null )
    {
        ValidateProposedName( reportName );

        // A Json.NET round trip copies the library into a new Report, giving the report its own
        // copies of the members both types share. The name, library name and notes are then set
        // over the copied values.
        var serializedLibrary = JsonConvert.SerializeObject( library );
        var report = JsonConvert.DeserializeObject<Report>( serializedLibrary )!;
        report.Name = reportName;
        report.LibraryName = library.Name;
        report.Notes = notes;

        // Documents are not carried over from the library.
        report.Documents.Clear();

        // When either format requires a type, categories start empty; otherwise the library's
        // categories are kept with their selections reset.
        if (library.LibraryFormat.GetInfo().RequiresTemplateType
            || library.ReportFormat.GetInfo().RequiresItemType)
        {
            report.Categories.Clear();
        }
        else
        {
            report.Categories.ForEach( category => category.ResetSelection() );
        }
        Save( report );

        return report;
    }
}
