/*
 * Carries import progress from the worker to the panel. The reporter holds mutable running names
 * and totals, and Report snapshots them into an immutable record.
 */
using BriroZo.Core.Async;
using TorraRa.Importers.Fire.Model;

namespace TorraRa.Importers.Fire;

public record ImportProgressReport(string ApplianceName, string CategoryName, string ComponentName, int TotalNarratives);

public sealed class ImportProgressReporter(Action<ImportProgressReport>? progressHandler) : ProgressReporter<ImportProgressReport>(progressHandler)
{
    public int TotalAppliances;
    public int TotalCategories;
    public int TotalComponents;
    public int TotalNarratives;
    public int TotalForms;
    public string ApplianceName = "Initializing...";
    public string CategoryName = string.Empty;
    public string ComponentName = string.Empty;

    /// <summary>
    /// Only the names and TotalNarratives go into the record; the other totals are read directly
    /// from the reporter once the import is done.
    /// </summary>
    public void Report()
    {
        var report = new ImportProgressReport(ApplianceName, CategoryName, ComponentName, TotalNarratives);
        base.Report(report);
    }
}
