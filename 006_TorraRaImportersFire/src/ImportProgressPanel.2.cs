/*
 * Carries import progress from the worker to a panel of labelled text blocks. The worker sets the
 * reporter's public fields and calls Report, which packs the appliance, category and component
 * names and the narrative total into a record for the handler, here the panel's Update.
 */
using BriroZo.Core.Async;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;

using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Importers.Fire;


public record ImportProgressReport(string ApplianceName, string CategoryName, string ComponentName, int TotalNarratives);


public sealed class ImportProgressReporter : ProgressReporter<ImportProgressReport>
{
	/// <summary>
	/// Only the names and the narrative total go into the record; the other totals are read from
	/// the reporter directly once the import ends.
	/// </summary>
	public string ApplianceName = "Initializing...";
	public string CategoryName = string.Empty;
	public string ComponentName = string.Empty;
	public int TotalAppliances = 0;
	public int TotalCategories = 0;
	public int TotalComponents = 0;
	public int TotalNarratives = 0;
	public int TotalForms = 0;

	public ImportProgressReporter(Action<ImportProgressReport> progressHandler) : base(progressHandler)
	{
	}

	public void Report()
	{
		var updateReport = new ImportProgressReport(ApplianceName, CategoryName, ComponentName, TotalNarratives);
		Report(updateReport);
	}
}


public sealed class ImportProgressPanel : LabeledItemPanel
{
	public TextBlock
		applianceNameTextBlock = new TextBlock().WithLabel("Appliance:"),
		categoryNameTextBlock = new TextBlock().WithLabel("Category:"),
		componentNameTextBlock = new TextBlock().WithLabel("Component:"),
		totalNarrativesTextBlock = new TextBlock().WithLabel("Total Narratives:");

	public ImportProgressPanel()
	{
		LabeledItems.AddMany(applianceNameTextBlock,
							 categoryNameTextBlock,
							 componentNameTextBlock,
							 totalNarrativesTextBlock
		);
	}

	/// <summary>
	/// Overwrites all four texts on each report, so a name the worker has not changed keeps showing
	/// its last value.
	/// </summary>
	public void Update(ImportProgressReport importProgressReport)
	{
		applianceNameTextBlock.Text = importProgressReport.ApplianceName;
		categoryNameTextBlock.Text = importProgressReport.CategoryName;
		componentNameTextBlock.Text = importProgressReport.ComponentName;
		totalNarrativesTextBlock.Text = importProgressReport.TotalNarratives.ToString();
	}
}
