/*
 * Creates a report by copying a library through a JSON round trip, then renames it, links it to
 * the library and clears its documents. Categories are dropped when the formats need a template or
 * item type, and otherwise have their selections reset; the report is then saved and returned.
 */
using Newtonsoft.Json;

using BriroZo.Core;

namespace TorraRa.Model;

public sealed class ReportManager : ContextManager<Report, ReportManager>
{
	public Report CreateReport(string reportName, Library library, string? notes = default)
	{
		ValidateProposedName(reportName);

		Report report = JsonConvert.DeserializeObject<Report>(JsonConvert.SerializeObject(library))!;
		report.Name = reportName;
		report.LibraryName = library.Name;
		report.Notes = notes;
		report.Documents.Clear();

		if (library.LibraryFormat.GetInfo().RequiresTemplateType || library.ReportFormat.GetInfo().RequiresItemType)
		{
			report.Categories.Clear();
		}
		else
		{
			report.Categories.ForEach(category => category.ResetSelection());
		}

		Save(report);
		return report;
	}
}
