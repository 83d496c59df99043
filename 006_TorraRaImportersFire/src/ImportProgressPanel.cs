/*
 * Shows the appliance, category and component currently being imported, plus the running narrative
 * total, as labeled text rows.
 */
using System.Windows.Controls;
using BriroZo.Wpf.Controls;
using TorraRa.Importers.Fire.Model;

namespace TorraRa.Importers.Fire;

public sealed class ImportProgressPanel : LabeledItemPanel
{
    public TextBlock applianceNameTextBlock = new TextBlock().WithLabel("Appliance:");
    public TextBlock categoryNameTextBlock = new TextBlock().WithLabel("Category:");
    public TextBlock componentNameTextBlock = new TextBlock().WithLabel("Component:");
    public TextBlock totalNarrativesTextBlock = new TextBlock().WithLabel("Total Narratives:");

    public ImportProgressPanel()
    {
        LabeledItems.AddMany([
            applianceNameTextBlock,
            categoryNameTextBlock,
            componentNameTextBlock,
            totalNarrativesTextBlock,
        ]);
    }

    /// <summary>
    /// Serves as the reporter's progress handler and copies every field of the report, so an empty
    /// name blanks its row.
    /// </summary>
    public void Update(ImportProgressReport importProgressReport)
    {
        applianceNameTextBlock.Text = importProgressReport.ApplianceName;
        categoryNameTextBlock.Text = importProgressReport.CategoryName;
        componentNameTextBlock.Text = importProgressReport.ComponentName;
        totalNarrativesTextBlock.Text = importProgressReport.TotalNarratives.ToString();
    }
}
