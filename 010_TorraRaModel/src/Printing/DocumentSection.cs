/*
 * Refers to a document in a print configuration by name and scope rather than holding it, and
 * resolves the document each time Document is read. The Generator derives the scope from the
 * document's context and counts matching sections already in the collection to set its include
 * state.
 */
using Newtonsoft.Json;

using BriroZo.Core;
using BriroZo.Core.Json;
using System;

namespace TorraRa.Model.Printing;

[TypePersistenceKey("document")]
public sealed class DocumentSection(string name, ReportSectionScope scope) : ReportSectionInfo
{
	public sealed class Generator : ReportSectionGenerator<DocumentSection>
	{
		public Generator(ReportSectionGeneratorManager reportSectionManager, Document document) : base(reportSectionManager)
		{
			Document = document;
			// A document whose context is neither a Library nor a Report is treated as global.
			Scope = document.Context switch { Library => ReportSectionScope.Library, Report => ReportSectionScope.Report, _ => ReportSectionScope.Global };
		}

		public Document Document { get; }

		public ReportSectionScope Scope { get; }

		public override string DisplayName => @$"{Document.Name} [{Scope}]";

		protected override void UpdateAddState()
		{
			// Sections match only on both name and scope, so a document with the same name in
			// another scope is counted separately.
			IncludeCount = ManagedReportSections.OfType<DocumentSection>().Where(ds => ds.Name == Document.Name && ds.Scope == Scope).Count();
			IsIncluded = IncludeCount != 0;
			CanAdd = SupportsMultiple || !IsIncluded;
		}

		protected override ReportSectionInfo GenerateSection() => new DocumentSection(Document.Name, Scope);
	}

	public override string DisplayName => $"{Name} [{Scope}]";

	public string Name { get; } = name;

	public ReportSectionScope Scope { get; } = scope;

	[JsonIgnore()]
	public Document? Document =>
		 Scope switch
		 {
			 ReportSectionScope.Global => GlobalDocuments.Shared.Items.FirstOrDefault(d => d.Name == Name),
			 ReportSectionScope.Library => ((OwningCollection?.PrintConfiguration.Context as Library) ?? (OwningCollection?.PrintConfiguration.Context as Report)?.Library)?.Documents.FirstOrDefault(d => d.Name == Name),
			 ReportSectionScope.Report => (OwningCollection?.PrintConfiguration.Context as Report)?.Documents.FirstOrDefault(d => d.Name == Name),
			 _ => null
		 };

	public bool PageBreakBefore
	{
		get => GetProperty(true);
		set => SetProperty(value);
	}
}
