/*
 * Imports a Fire library chosen on disk into a new TorraRa library. Start asks for the folder,
 * then Import shows a cancellable progress dialog, runs ImportWorker on a background task, saves
 * the result and offers to open it. ImportWorker maps each appliance, its categories and their
 * components onto three nested category levels. It copies each narrative with its type and a
 * summary made unique within its component. Progress flows through an ImportProgressReporter whose
 * handler updates the panel inside the dialog.
 */
using System;
using static System.StringComparison;
using System.Windows;
using BriroZo.Core.Async;
using BriroZo.Wpf.Dialogs;
using TorraRa.Model;
using Library = TorraRa.Importers.Fire.Model.Library;

namespace TorraRa.Importers.Fire;

public sealed class LibraryImporter : TorraRa.Importers.LibraryImporter
{
    public override string Name => Library.Description.SingularValue + " Importer";
    public override string Description => "Tool for importing libraries from the InspectVue Fire System";

    public override void Start(Window? owningWindow, Action<TorraRa.Model.Library> openLibrary)
    {
        base.Start(owningWindow, openLibrary);
        var fireLibrary = FileSystemUtil.GetLibrary();
        if (fireLibrary is null)
            return;

        Import(fireLibrary);
    }

    /// <summary>
    /// Control returns to Start at the first await; errors from the import itself are shown in a
    /// message box rather than thrown.
    /// </summary>
    private async void Import(Library fireLibrary)
    {
        var importProgressPanel = new ImportProgressPanel();

        var importProgressDialog = new ProgressDialog(supportsCancel: true)
        {
            Title = "Importing " + fireLibrary.Name + "...",
            MainContent = importProgressPanel,
        };

        // The panel's Update becomes the progress handler, and the dialog's cancellation token,
        // when the dialog created one, is handed to the reporter.
        var importProgressReporter = new ImportProgressReporter(importProgressPanel.Update)
        {
            CancellationToken = importProgressDialog.CancellationTokenSource?.Token,
        };

        var dialogTask = importProgressDialog.ShowDialogAsync();
        // The worker starts only after the dialog has loaded, so its first progress reports have a
        // visible panel to update.
        await importProgressDialog.DialogLoadedTask;

        try
        {
            // The conversion runs off the UI thread; the save and the dialog changes that follow
            // run after the await resumes.
            var library = await Task.Run(() => ImportWorker(fireLibrary, importProgressReporter));
            LibraryManager.Shared.Save(library);
            importProgressDialog.Title = "Finished importing " + library.Name + "!";
            importProgressDialog.MainContent = "The import is complete. Would you like to open the library now?" +
                $"\r\n\r\nImport Summary:\r\n{importProgressReporter.TotalAppliances} Appliances\r\n{importProgressReporter.TotalCategories} Categories\r\n{importProgressReporter.TotalComponents} Components\r\n{importProgressReporter.TotalNarratives} Narratives";
            importProgressDialog.PercentComplete = 100;
            // Showing OK turns the progress dialog into a confirmation; awaiting dialogTask then
            // waits for the user, and only a true result opens the library.
            importProgressDialog.OKButton!.Visibility = Visibility.Visible;

            var openLibrary = await dialogTask is true;
            if (openLibrary)
                OpenLibrary?.Invoke(library);
        }
        catch (OperationCanceledException)
        {
            // Ignore cancellations - that's the user's fault.
        }
        catch (Exception ex)
        {
            MessageBox.Show("There was an issue importing the library.\n\nException: " + ex.Message);
        }
        finally
        {
            // Runs after success, cancellation or failure alike, so the dialog is closed whenever
            // Import ends.
            importProgressDialog.Close();
        }
    }

    /// <summary>
    /// Builds the whole new library in memory. Each total is added after its level's loop, so
    /// TotalAppliances is set only once every appliance is done.
    /// </summary>
    private TorraRa.Model.Library ImportWorker(Library f4Library, ImportProgressReporter reporter)
    {
        var library = new TorraRa.Model.Library
        {
            Name = f4Library.Name + " [Fire]",
            Notes = "Imported from " + Library.Description.SingularValue,
            LibraryTemplateType = "Appliance",
            ReportItemType = "Location",
        };
        // Narrative types keep the order of NarrativeTypeNames, and the switch below relies on
        // that order by index.
        foreach (var narrativeTypeName in f4Library.NarrativeTypeNames)
        {
            var narrativeType = new NarrativeType(narrativeTypeName);
            library.NarrativeTypes.Add(narrativeType);
        }

        reporter.ApplianceName = "Loading appliances...";
        reporter.Report();
        foreach (var f4Appliance in f4Library.Appliances)
        {
            reporter.ApplianceName = f4Appliance.Name;
            reporter.Report();

            var applianceCategory = new Category
            {
                Name = f4Appliance.Name,
            };
            library.Categories.Add(applianceCategory);

            reporter.CategoryName = "Loading categories...";
            reporter.Report();
            foreach (var f4Category in f4Appliance.Categories)
            {
                reporter.CategoryName = f4Category.Name;
                reporter.Report();

                var parentCategory = new Category
                {
                    Name = f4Category.Name,
                };
                applianceCategory.Subcategories.Add(parentCategory);
                
                reporter.ComponentName = "Loading components...";
                reporter.Report();
                foreach (var f4Component in f4Category.Components)
                {
                    reporter.ComponentName = f4Component.Name;
                    reporter.Report();
                    // A component named General Observations, in any letter case, that holds
                    // exactly one narrative becomes the category's Information text instead of its
                    // own subcategory.
                    if (f4Component.Name.Equals("General Observations", CurrentCultureIgnoreCase) && f4Component.Narratives.Count is 1)
                    {
                        parentCategory.Information = f4Component.Narratives[0].FullText;
                        continue;
                    }

                    var component = new Category
                    {
                        Name = f4Component.Name,
                    };
                    parentCategory.Subcategories.Add(component);

                    var summariesInComponent = new HashSet<string>();
                    foreach (var fireNarrative in f4Component.Narratives)
                    {
                        // Index 0 is the fallback for any other character, and the three marker
                        // characters require at least four narrative types to exist.
                        var narrativeType = fireNarrative.NarrativeTypeChar switch
                        {
                            '+' => library.NarrativeTypes[1],
                            '|' => library.NarrativeTypes[2],
                            '-' => library.NarrativeTypes[3],
                            _   => library.NarrativeTypes[0], // default to the main one even if we don't know what else to do with it.
                        };
                        // Summaries are trimmed and made distinct, ignoring case, from those
                        // already added in this component. The set is per component, so the same
                        // summary can repeat across components.
                        var summary = fireNarrative.Summary.Trim().MakeUnique(summariesInComponent, CurrentCultureIgnoreCase, StringExtensions.StartNumberingAt.One);
                        summariesInComponent.Add(summary);
                        var narrative = new Narrative
                        {
                            Summary = summary,
                            NarrativeType = narrativeType,
                            FullText = fireNarrative.FullText,
                        };
                        component.Narratives.Add(narrative);
                    }

                    // Narratives of a folded General Observations component are skipped by the
                    // continue above and so are not counted here.
                    reporter.TotalNarratives += f4Component.Narratives.Count;
                    reporter.Report();
                }

                // This counts every component, including a General Observations one folded into
                // Information.
                reporter.TotalComponents += f4Category.Components.Count;
            }

            reporter.TotalCategories += f4Appliance.Categories.Count;
        }

        reporter.TotalAppliances += f4Library.Appliances.Count;
        return library;
    }
}
