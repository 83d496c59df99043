/*
 * Converts a library read from source folders into an application library and saves it, showing
 * progress in a dialog. Start asks for a source folder and hands a found library to Import, which
 * opens a progress dialog, runs ImportWorker on a background task and then shows a summary with an
 * option to open the result. ImportWorker maps appliances, their categories and their components
 * to three nested levels of categories, with narratives under the components, updating the shared
 * reporter as it goes.
 */
using BriroZo.Wpf.Dialogs;

using TorraRa.Importers.Fire.Model;

using System.Windows;

using Application = TorraRa.Model.Application;
using Context = TorraRa.Model.Context;
using Form = TorraRa.Model.Form;
using TorraRa.Model;
using Library = TorraRa.Model.Library;
using Narrative = TorraRa.Model.Narrative;
using NarrativeType = TorraRa.Model.NarrativeType;
using Category = TorraRa.Model.Category;

namespace TorraRa.Importers.Fire;

public sealed class LibraryImporter : Importers.LibraryImporter
{
	public override string Name => Model.Library.Description.SingularValue + " Importer";
	public override string Description => "Tool for importing libraries from the InspectVue Fire System";

	public override void Start(Window owningWindow, Action<Library>? openLibrary)
	{
		base.Start(owningWindow, openLibrary);

		var fireLibrary = FileSystemUtil.GetLibrary();
		if (fireLibrary is null)
			return;

		Import(fireLibrary);
	}

	private async void Import(Model.Library fireLibrary)
	{
		var importProgressPanel = new ImportProgressPanel();

		var progressDialog = new ProgressDialog(isIndeterminate: true)
		{
			Title = $"Importing {fireLibrary.Name}...",
			MainContent = importProgressPanel
		};

		var importProgressReporter = new ImportProgressReporter(importProgressPanel.Update)
							   {
								   CancellationToken = progressDialog.CancellationTokenSource?.Token
							   };


		var windowShownTask = progressDialog.ShowDialogAsync();
		// The worker starts only once the dialog has loaded; windowShownTask is awaited later to
		// read the user's answer.
		await progressDialog.DialogLoadedTask;

		// A cancelled import ends without a message, any other exception is shown in a message
		// box, and the dialog is closed in every case.
		try
		{
			Library importedLibrary =
				await Task.Run(() => ImportWorker(fireLibrary, importProgressReporter));

			ContextManager<Library, LibraryManager>.Shared.Save(importedLibrary);

			progressDialog.Title = $"Finished importing {importedLibrary.Name}!";
			progressDialog.MainContent =
				$"The import is complete. Would you like to open the library now?\r\n\r\n" +
				$"Import Summary:\r\n" +
				$"{importProgressReporter.TotalAppliances} Appliances\r\n" +
				$"{importProgressReporter.TotalCategories} Categories\r\n" +
				$"{importProgressReporter.TotalComponents} Components\r\n" +
				$"{importProgressReporter.TotalNarratives} Narratives";

			progressDialog.PercentComplete = 1.0;
			progressDialog.OKButton.Visibility = Visibility.Visible;

			var openTheLibrary = await windowShownTask;
			// The dialog result is a nullable bool; only an explicit true opens the imported
			// library.
			if (openTheLibrary.GetValueOrDefault())
				OpenLibrary?.Invoke(importedLibrary);
		}
		catch (OperationCanceledException)
		{ }
		catch (Exception exception)
		{
			MessageBox.Show("There was an issue importing the library.\n\nException: " + exception.Message);
		}
		finally
		{
			progressDialog.Close();
		}
	}

	private Library ImportWorker(Model.Library f4Library, ImportProgressReporter importProgressReporter)
	{
		var newLibrary = new Library
						{
							Name = f4Library.Name + " [Fire]",
							Notes = "Imported from " + Model.Library.Description.SingularValue,
							LibraryTemplateType = "Appliance",
							ReportItemType = "Location",
						};

		// Narrative types keep the source order, which matters because the mapping below picks
		// them by index.
		foreach (var narrativeTypeName in f4Library.NarrativeTypeNames)
		{
			var newNarrativeType = new NarrativeType(narrativeTypeName, null, null);
			newLibrary.NarrativeTypes.Add(newNarrativeType);
		}

		importProgressReporter.ApplianceName = "Loading appliances...";
		importProgressReporter.Report();

		foreach (var f4Appliance in f4Library.Appliances)
		{
			importProgressReporter.ApplianceName = f4Appliance.Name;
			importProgressReporter.Report();

			var newApplicance = new Category { Name = f4Appliance.Name };
			newLibrary.Categories.Add(newApplicance);

			importProgressReporter.CategoryName = "Loading categories...";
			importProgressReporter.Report();

			foreach (var f4Category in f4Appliance.Categories)
			{
				importProgressReporter.CategoryName = f4Category.Name;
				importProgressReporter.Report();

				var newCategory = new Category { Name = f4Category.Name };

				newApplicance.Subcategories.Add(newCategory);

				importProgressReporter.ComponentName = "Loading components...";
				importProgressReporter.Report();

				foreach (var f4Component in f4Category.Components)
				{
					importProgressReporter.ComponentName = f4Component.Name;
					importProgressReporter.Report();

					// A General Observations component with exactly one narrative becomes the
					// category's information text instead of a component; with zero or several
					// narratives it is imported as a normal component.
					if (f4Component.Name.Equals("General Observations", StringComparison.CurrentCultureIgnoreCase)
					 && f4Component.Narratives.Count == 1)
					{
						newCategory.Information = f4Component.Narratives[0].FullText;
					}
					else
					{
						var newComponent = new Category() { Name = f4Component.Name };
						newCategory.Subcategories.Add(newComponent);

						// Summaries are checked against this set only within one component,
						// ignoring case; the same summary in another component is not renamed.
						var uniqueSummaries = new HashSet<string>();

						foreach (var f4Narrative in f4Component.Narratives)
						{
							// Maps the type character to a list position: '+' to 1, '|' to 2, '-'
							// to 3, anything else to 0, so the list needs at least four entries
							// once all three characters occur.
							var newNarrativeType = f4Narrative.NarrativeTypeChar switch
							{
								'+' => newLibrary.NarrativeTypes[1],
								'|' => newLibrary.NarrativeTypes[2],
								'-' => newLibrary.NarrativeTypes[3],
								_ => newLibrary.NarrativeTypes[0]
							};

							var newSummary = f4Narrative.Summary.Trim()
														.MakeUnique(uniqueSummaries, StringComparison.CurrentCultureIgnoreCase, StringExtensions.StartNumberingAt.One);

							uniqueSummaries.Add(newSummary);

							var newNarrative = new Narrative
											   {
												   Summary = newSummary,
												   NarrativeType = newNarrativeType,
												   FullText = f4Narrative.FullText
											   };

							newComponent.Narratives.Add(newNarrative);
						}

						// Narrative totals leave out the folded General Observations text, while
						// TotalComponents below still counts that component.
						importProgressReporter.TotalNarratives += f4Component.Narratives.Count;
						importProgressReporter.Report();
					}
				}

				importProgressReporter.TotalComponents += f4Category.Components.Count;
			}

			importProgressReporter.TotalCategories += f4Appliance.Categories.Count;
		}

		// Totals are added once per parent after its loop: two appliances with three categories
		// each add 3, then 3, to TotalCategories and 2 to TotalAppliances.
		importProgressReporter.TotalAppliances += f4Library.Appliances.Count;

		return newLibrary;
	}
}
