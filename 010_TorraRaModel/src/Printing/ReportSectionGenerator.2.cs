/*
 * Offers one kind of report section for a print configuration and keeps its add state current.
 * Each generator subscribes to the configuration's section collection and reruns UpdateAddState on
 * every change. Add builds a section through GenerateSection and appends it, and that append
 * raises the event that refreshes IncludeCount, IsIncluded and CanAdd.
 */
using BriroZo.Core;
using System.Collections.Specialized;

namespace TorraRa.Model.Printing;

public abstract class ReportSectionGenerator : ObservableStorage
{
    public abstract string DisplayName { get; }

    protected abstract void UpdateAddState();

    protected abstract ReportSectionInfo GenerateSection();

    public ReportSectionGenerator( ReportSectionGeneratorManager reportSectionGeneratorManager )
    {
        ReportSectionGeneratorManager = reportSectionGeneratorManager;
        ManagedReportSections = ReportSectionGeneratorManager.PrintConfiguration.ReportSections;
        ManagedReportSections.CollectionChanged += ManagedReportSections_CollectionChanged;
        // Handed to Globals.Post instead of called directly because DocumentSection.Generator
        // assigns Document only after this base constructor returns, and its UpdateAddState reads
        // Document. Until the posted call runs, CanAdd reads false.
        Globals.Post( UpdateAddState );
    }

    public ReportSectionGeneratorManager ReportSectionGeneratorManager { get; }

    protected ReportSectionCollection ManagedReportSections { get; }

    private void ManagedReportSections_CollectionChanged( object? sender, NotifyCollectionChangedEventArgs e ) => UpdateAddState();

    public bool CanAdd
    {
        get => GetProperty( false );
        protected set => SetProperty( value );
    }

    public bool IsIncluded
    {
        get => GetProperty( false );
        protected set => SetProperty( value );
    }

    public int IncludeCount
    {
        get => GetProperty(0);
        protected set => SetProperty(value);
    }

    public virtual bool SupportsMultiple => false;

    public ReportSectionInfo Add()
    {
        // A refused add throws before GenerateSection runs, so nothing is created or added.
        if (!CanAdd) throw new BriroZo.Core.Exceptions.NotSupportedException("CanAdd is false");

        var section = GenerateSection();
        ManagedReportSections.Add( section );

        return section;
    }
}

public abstract class ReportSectionGenerator<TReportSection> : ReportSectionGenerator
    where TReportSection : ReportSectionInfo
{
    protected ReportSectionGenerator( ReportSectionGeneratorManager reportSectionGeneratorManager )
        : base( reportSectionGeneratorManager )
    {
    }

    /// <summary>
    /// Counts sections of type TReportSection. With SupportsMultiple false, one CoverPageSection
    /// gives IncludeCount 1, IsIncluded true and CanAdd false, and removing it makes CanAdd true
    /// again.
    /// </summary>
    protected override void UpdateAddState()
    {
        IncludeCount = ManagedReportSections.OfType<TReportSection>().Count();
        IsIncluded = IncludeCount != 0;
        CanAdd = SupportsMultiple || !IsIncluded;
    }
}
