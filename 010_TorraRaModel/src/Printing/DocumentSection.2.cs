/*
 * Places a stored document into a printed report, identified only by the name and scope fixed at
 * construction. The Document property resolves that pair on each read. The nested Generator, one
 * per available document, turns a Document into such a section and tracks whether a section for
 * that same name and scope is already in the configuration.
 */
using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "document" )]
public sealed class DocumentSection : ReportSectionInfo
{
    public DocumentSection( string name, ReportSectionScope scope )
    {
        Name = name;
        Scope = scope;
    }

    public override string DisplayName => $"{Name} [{Scope}]";

    public string Name { get; }
    public ReportSectionScope Scope { get; }

    /// <summary>
    /// Not serialized and looked up on every read, using an ordinal, case-sensitive name match that
    /// takes the first hit. Library and Report scopes reach their context through OwningCollection,
    /// so they give null while the section belongs to no collection; Global reads the shared file's
    /// items directly.
    /// </summary>
    [JsonIgnore]
    public Document? Document => Scope switch
    {
        ReportSectionScope.Global  => BriroZo.Core.Settings.JsonPersistedFile<GlobalDocuments>.Shared.Items
                                                    .FirstOrDefault( d => d.Name == Name ),
        ReportSectionScope.Library => ( OwningCollection?.PrintConfiguration.Context as Library
                                           ?? ( OwningCollection?.PrintConfiguration.Context as Report )?.Library )?
                                        .Documents.FirstOrDefault( d => d.Name == Name ),
        ReportSectionScope.Report  => ( OwningCollection?.PrintConfiguration.Context as Report )?
                                        .Documents.FirstOrDefault( d => d.Name == Name ),
        _ => null
    };

    public bool PageBreakBefore
    {
        get => GetProperty( true );
        set => SetProperty( value );
    }

    public sealed class Generator : ReportSectionGenerator<DocumentSection>
    {
        public Generator( ReportSectionGeneratorManager reportSectionManager, Document document )
            : base( reportSectionManager )
        {
            Document = document;
            // Any context that is neither a Library nor a Report, null included, counts as Global.
            Scope    = document.Context switch
            {
                Library => ReportSectionScope.Library,
            Report  => ReportSectionScope.Report,
                _       => ReportSectionScope.Global
            };
        }

        public Document Document { get; }
        public ReportSectionScope Scope { get; }

        public override string DisplayName => $"{Document.Name} [{Scope}]";

        protected override void UpdateAddState()
        {
            // Counts only sections that match both name and scope, so a library "Terms" and a
            // report "Terms" are tracked separately; with SupportsMultiple left false, each can be
            // added once.
            IncludeCount = ManagedReportSections.OfType<DocumentSection>()
                                                 .Where( ds => ds.Name == Document.Name && ds.Scope == Scope )
                                                 .Count();
            IsIncluded   = IncludeCount != 0;
            CanAdd       = SupportsMultiple || !IsIncluded;
        }

        protected override ReportSectionInfo GenerateSection()
        {
            return new DocumentSection( Document.Name, Scope );
        }
    }
}
