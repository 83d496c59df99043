/*
 * Static entry points for opening, renaming, duplicating and creating libraries and reports. Each
 * overload taking a model object or proxy converts it and forwards to the other form, so one
 * overload holds the logic. Opening marks the proxy as accessed, builds an editor page and shows
 * it in ContextEditorWindow. Renaming and duplicating prompt for a name against the set of used
 * names. Library creation goes through CreateLibrary_Worker to LibraryInfoEditor, and report
 * creation goes to CreateReportControl.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.Resources;
using BriroZo.Wpf.Scopes;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Editors;
using TorraRa.Wpf.Pages;
using TorraRa.Wpf.Windows;

namespace TorraRa.Wpf;

public static class Globals
{
	/// <summary>
	/// Forwards to BriroZo.Core.Globals.Inches so code in this namespace can call Inches without
	/// qualifying it.
	/// </summary>
	public static double Inches(double inches) => BriroZo.Core.Globals.Inches(inches);

	public static void OpenLibrary(Library library, bool isNew)
	{
		OpenLibrary(library.Proxy, isNew);
	}

	public static void OpenLibrary(LibraryManager.ContextProxy libraryProxy, bool isNew)
	{
		// Touching the access time before display matters because CreateReport picks the most
		// recently accessed library as its default.
		libraryProxy.TouchLastAccessed();
		var pg = new LibraryEditorPage(libraryProxy.Context);
		// TryFindResource returns null when the key is not found, so the brush passed on may be
		// null.
		var brush = (System.Windows.Media.Brush)System.Windows.Application.Current.TryFindResource(Brushes.AccentColorDarkBrushKey);
		ContextEditorWindow.Display(libraryProxy.Context, isNew, accentColorBrush: brush, pg);
	}

	public static void RenameLibrary(Library library)
	{
		RenameLibrary(library.Proxy);
	}

	public static void RenameLibrary(LibraryManager.ContextProxy libraryProxy)
	{
		using (new DimmingScope())
		{
			var usedNames = Library.Proxies.GetUsedNames(libraryProxy);

			// The loop repeats only after a failed move that the user chose to retry; cancelling
			// the name prompt or answering no leaves the method.
			while (true)
			{
				if (!Prompts.GetName("Rename Library", "Enter the new name for the library:", out var newName, libraryProxy.Name, usedNames))
				{
					return;
				}

				// The new file keeps the old directory and extension, so renaming Old.ext to "New"
				// moves it to New.ext in the same folder.
				var newFileName = $"{newName}{libraryProxy.ContextFile.Extension}";
				var newFullFileName = Path.Combine(libraryProxy.ContextFile.Directory.FullName, newFileName);

				try
				{
					// The file is moved before the name is set and saved, so a failing MoveTo
					// leaves both the name and the saved context unchanged.
					libraryProxy.ContextFile.MoveTo(newFullFileName);
					libraryProxy.Context.Name = newName;
					Library.Shared.Save(libraryProxy.Context);
					return;
				}
				catch (Exception ex) when (ex is ArgumentException or IOException)
				{
					var response = Prompts.YesNo("Rename Failed", "The rename failed. Would you like to try again?");
					if (!response)
					{
						return;
					}
				}
			}
		}
	}

	public static void DuplicateLibrary(LibraryManager.ContextProxy sourceLibraryProxy)
	{
		DuplicateLibrary(sourceLibraryProxy.Context);
	}

	public static void DuplicateLibrary(Library sourceLibrary)
	{
		using (new DimmingScope())
		{
			// No proxy is excluded here, so the source's own name counts as used and the proposed
			// name differs from it.
			var usedNames = Library.Proxies.GetUsedNames();
			var proposedName = sourceLibrary.Name.MakeUnique(usedNames);

			if (!Prompts.GetName("Duplicate Library", "Enter the name for the new library:", out var newName, proposedName, usedNames))
			{
				return;
			}

			// The copy is opened at once with isNew set to true.
			var newLibrary = Library.Shared.Duplicate(sourceLibrary, newName);
			OpenLibrary(newLibrary, true);
		}
	}

	public static void CreateLibrary(string proposedLibraryName = null, string proposedNotes = null)
	{
		CreateLibrary_Worker(proposedLibraryName: proposedLibraryName, getSourceContext: null, proposedNotes);
	}

	public static void CreateLibrary(LibraryManager.ContextProxy sourceLibraryProxy, string proposedLibraryName = null, string proposedNotes = null)
	{
		// Only this overload falls back to the source's name; the report-based overload passes a
		// null name on to the worker.
		proposedLibraryName ??= sourceLibraryProxy.Name;

		// The source context is wrapped in a lambda, so it is fetched only if LibraryInfoEditor
		// invokes it.
		CreateLibrary_Worker(proposedLibraryName, () => sourceLibraryProxy.Context, proposedNotes);
	}

	public static void CreateLibrary(ReportManager.ContextProxy sourceReportProxy, string proposedLibraryName = null, string proposedNotes = null)
	{
		CreateLibrary_Worker(proposedLibraryName, () => sourceReportProxy.Context, proposedNotes);
	}

	private static void CreateLibrary_Worker(string proposedLibraryName, Func<Context> getSourceContext, string notes)
	{
		using (new DimmingScope())
		{
			var usedNames = Library.Proxies.GetUsedNames();
			// A null name, or one that TrimToNull turns into null, becomes "New Library" before
			// MakeUnique runs against existing names.
			proposedLibraryName = (proposedLibraryName.TrimToNull() ?? "New Library").MakeUnique(usedNames);

			LibraryInfoEditor.Create(System.Windows.Application.Current.MainWindow, proposedLibraryName, notes, getSourceContext);
		}
	}

	public static void OpenReport(Report report, bool isNew)
	{
		OpenReport(report.Proxy, isNew);
	}

	public static void OpenReport(ReportManager.ContextProxy reportProxy, bool isNew)
	{
		reportProxy.TouchLastAccessed();
		var report = reportProxy.Context;

		// When the report's library is missing, a replacement picked in the dialog is assigned and
		// saved before the editor opens. A null result opens the report unchanged.
		if (report.IsLibraryMissing)
		{
			var proposedReplacement = MissingSourceLibraryDialog.Show(System.Windows.Application.Current.MainWindow, report);

			if (proposedReplacement != null)
			{
				report.Library = proposedReplacement;
				Report.Shared.Save(report);
			}
		}

		var pg = new ReportEditorPage(reportProxy.Context);
		// Unlike OpenLibrary, no accent brush is passed here.
		ContextEditorWindow.Display(reportProxy.Context, isNew, pg);
	}

	public static void RenameReport(Report report)
	{
		RenameReport(report.Proxy);
	}

	public static void RenameReport(ReportManager.ContextProxy reportProxy)
	{
		using (new DimmingScope())
		{
			var usedNames = Report.Proxies.GetUsedNames(reportProxy);

			while (true)
			{
				if (!Prompts.GetName("Rename Report", "Enter the new name for the report:", out var newName, reportProxy.Name, usedNames))
				{
					return;
				}

				var newFileName = $"{newName}{reportProxy.ContextFile.Extension}";
				var newFullFileName = Path.Combine(reportProxy.ContextFile.Directory.FullName, newFileName);

				try
				{
					reportProxy.ContextFile.MoveTo(newFullFileName);
					reportProxy.Context.Name = newName;
					Report.Shared.Save(reportProxy.Context);
					return;
				}
				catch (Exception ex) when (ex is ArgumentException or IOException)
				{
					var response = Prompts.YesNo("Rename Failed", "The rename failed. Would you like to try again?");
					if (!response)
					{
						return;
					}
				}
			}
		}
	}

	public static void DuplicateReport(ReportManager.ContextProxy sourceReportProxy)
	{
		DuplicateReport(sourceReportProxy.Context);
	}

	public static void DuplicateReport(Report sourceReport)
	{
		using (new DimmingScope())
		{
			var usedNames = Report.Proxies.GetUsedNames();
			var proposedName = sourceReport.Name.MakeUnique(usedNames);

			if (!Prompts.GetName("Duplicate Report", "Enter the name for the new report:", out var newName, proposedName, usedNames))
			{
				return;
			}

			var newReport = Report.Shared.Duplicate(sourceReport, newName);
			OpenReport(newReport, true);
		}
	}

	public static void CreateReport(System.Windows.Window owner, Library library, string proposedName = null, string proposedNotes = null)
	{
		CreateReport(owner, library.Proxy, proposedName, proposedNotes);
	}

	public static void CreateReport(System.Windows.Window owner, LibraryManager.ContextProxy proposedLibraryProxy = null, string proposedName = null, string proposedNotes = null)
	{
		var usedNames = Report.Proxies.Select(p => p.Name);
		// Only a null name is replaced, so an empty string reaches MakeUnique as it is, unlike the
		// trimming done for libraries.
		var proposedReportName = (proposedName ?? "New Report").MakeUnique(usedNames);
		// Ascending order by LastAccessed followed by LastOrDefault picks the most recently
		// accessed library, or null when none exist.
		var proposedLibrary = proposedLibraryProxy ?? Library.Proxies.OrderBy(cp => cp.LastAccessed).LastOrDefault();
		// The default notes use the current culture's short date and short time formats.
		var notes = proposedNotes ?? string.Format("Report created on {0:d} at {0:t}", DateTime.Now);

		CreateReportControl.ShowAsDialog(owner, proposedReportName, proposedLibrary, notes);
	}
}
