/*
 * Base for objects that each create one kind of report section and track whether another may be
 * added. Each generator watches its configuration's ReportSections and recomputes IncludeCount,
 * IsIncluded and CanAdd whenever that collection changes. Add checks CanAdd, builds a section
 * through GenerateSection and appends it, which in turn fires the recount. The generic subclass
 * supplies the count by section type.
 */
using Serilog;

using System;
using System.Collections.Specialized;
using System.Linq;

namespace TorraRa.Model.Printing;

public abstract class ReportSectionGenerator
    : BriroZo.Core.ObservableStorage
{
    public ReportSectionGenerator(ReportSectionGeneratorManager reportSectionGeneratorManager)
    {
        ReportSectionGeneratorManager = reportSectionGeneratorManager;
        this.ManagedReportSections = ReportSectionGeneratorManager.PrintConfiguration.ReportSections;

        ManagedReportSections.CollectionChanged += ManagedReportSections_CollectionChanged;

        // Until UpdateAddState first runs, the flags read their defaults (CanAdd false, IsIncluded
        // false, IncludeCount 0), so Add would throw.
        BriroZo.Core.Globals.Post(UpdateAddState);
    }

    private void ManagedReportSections_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => UpdateAddState();

    public ReportSectionGeneratorManager ReportSectionGeneratorManager { get; }

    protected ReportSectionCollection ManagedReportSections { get; }
    
    // Set by derived classes
    
    public abstract string DisplayName { get; }

    public bool CanAdd
    {
        get => GetProperty(false);
        protected set => SetProperty(value);
    }

    public bool IsIncluded
    {
        get => GetProperty(false);
        protected set => SetProperty(value);
    }

    public int IncludeCount
    {
        get => GetProperty(0);
        protected set => SetProperty(value);
    }

    public virtual bool SupportsMultiple => false;
    public virtual string? AddConflictMessage => null;

    public ReportSectionInfo Add()
    {
        if (!CanAdd)
            throw new BriroZo.Core.Exceptions.NotSupportedException("CanAdd is false");

        var r = GenerateSection();
        ManagedReportSections.Add(r);
        return r;
    }

    // MARK: Helper methods

    protected abstract void UpdateAddState();
    protected abstract ReportSectionInfo GenerateSection();
}

public abstract class ReportSectionGenerator<TReportSection>
    : ReportSectionGenerator
    where TReportSection : ReportSectionInfo
{

    protected ReportSectionGenerator(ReportSectionGeneratorManager reportSectionGeneratorManager) : base(reportSectionGeneratorManager) { }

    // MARK: Overrides

    protected override void UpdateAddState()
    {
        // Counts sections of exactly this type, since the shown section classes are sealed. With
        // two SummarySections present, IncludeCount is 2, IsIncluded is true and CanAdd stays true
        // because SummarySection supports multiples; with one TableOfContentsSection, CanAdd
        // becomes false.
        IncludeCount = ManagedReportSections.OfType<TReportSection>().Count();
        IsIncluded = IncludeCount != 0;
        CanAdd = SupportsMultiple || !IsIncluded;
    }
}
