/*
 * A report context saved with the "smrpt" file type. It links to its library, template and last
 * used print configuration by name rather than by reference. The Library and
 * LastUsedPrintConfiguration getters look these names up on each read, so they return null once
 * the target can no longer be found under that name. IsLibraryMissing reports a stored library
 * name that no longer resolves.
 */
using Newtonsoft.Json;

using BriroZo.Windows.IO;

using TorraRa.Model.Printing;

namespace TorraRa.Model;

[FileTypeDetails("TorraRa Report", "smrpt", "Reports")]
public sealed class Report : Context<Report>
{
	// *** Context ***
	[JsonIgnore()]
	public override ContextManager<Report, ReportManager>.ContextProxy Proxy => ContextManager<Report, ReportManager>.Shared.Proxies.GetOrCreate(this);

	public static ReportManager Shared => ReportManager.Shared;

	public static ContextManager<Report, ReportManager>.ContextProxyCollection Proxies => Shared.Proxies;

	// *** Library ***
	[JsonProperty()]
	public string? LibraryName { get; internal set; }

	[JsonIgnore()]
	public Library? Library
	{
		get => LibraryName is null
			 ? null
			 : ContextManager<Library, LibraryManager>.Shared.Proxies.TryGet(LibraryName)?.Context;
		set => LibraryName = value?.Name;
	}

	[JsonIgnore()]
	public bool IsLibraryMissing => LibraryName is not null && Library is null;

	[JsonProperty()]
	public string? TemplateName { get; set; }

	[JsonProperty()]
	private string? LastUsedPrintConfigurationName { get; set; }

	[JsonIgnore()]
	public PrintConfiguration? LastUsedPrintConfiguration
	{
		get => PrintConfigurations.TryGet(LastUsedPrintConfigurationName, out PrintConfiguration? configuration) ? configuration : null;
		set => LastUsedPrintConfigurationName = value?.Name;
	}

	public GeneralInfo GeneralInfo { get; } = new();
}
