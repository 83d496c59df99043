using System.Collections.ObjectModel;
using BriroZo.Model;
using TorraRa.Model;

namespace TorraRa.Printing.ViewModel;

/// <summary>
/// Provides a categorized and printable view of an estimate's items,
/// organized by estimate items from narratives without a category first,
/// then the estimate items from narratives grouped by their root category.
/// </summary>
/// <remarks>
/// This view model contains the following:
/// - GeneralItems: A <see cref="IReadOnlyList{T}"/> of <see cref="EstimateItemViewModel"/>
///   items for the included items of the estimate itself.
/// - GeneralSubtotal: The sum of the general estimate items.
/// - Subtotal: The sum of all included estimate items in the estimate.
/// - Categorized Narratives: For every narrative with an estimate item that is included, its estimate items are added
///   to an <see cref="EstimateItemGroupViewModel"/> for the narrative's root category, or to an ungrouped group when
///   root category groups are not used or the narrative has no root category.
///  - Items: The estimate items of the group, each containing a reference to its narrative.
///  - Title: The root category's name.
///  - Subtotal: The sum of all estimate items within the group.
///  - SubtotalLabel: The subtotal label formatted as «Subtotal for {Title}».
/// - TaxableSubtotal: The sum of all taxable included estimate items in the estimate.
/// - GetTax: The sales tax calculated from taxable items.
/// - GetGrandTotal: The sum of the subtotal and sales tax.
/// </remarks>
public class EstimateViewModel : ReadOnlyCollection<EstimateViewModel.EstimateItemGroupViewModel>
{
    public static readonly string GeneralItemsTitle = "General Items";
    public static readonly string GeneralItemsSubtotalLabel = "Subtotal for General Items";

    public record EstimateItemGroupViewModel(
        Category RootCategory,
        IReadOnlyList<EstimateItemViewModel> Items)
    {
        /// <summary>
        /// Null for the ungrouped group, whose root category is null.
        /// </summary>
        public string Title => RootCategory?.Name;

        public decimal Subtotal => Items.Sum(itemViewModel => itemViewModel.EstimateItem.Amount);

        public string SubtotalLabel => "Subtotal for " + Title;

        public override string ToString() => $"{Title ?? "(Ungrouped)"} ({Items.Count})";
    }

    public record EstimateItemViewModel(
        EstimateItem EstimateItem,
        Narrative Narrative,
        string NarrativeNumber)
    {
        public override string ToString() => (NarrativeNumber + " " + EstimateItem.Description).Trim();
    }

    public EstimateViewModel(Report report, NarrativesViewModel narrativesViewModel)
        : base(new List<EstimateItemGroupViewModel>())
    {
        Report = report;
        Estimate = report.Estimate;
        // Root category groups are used only for the two-column report format. With no library,
        // every narrative item goes to the ungrouped group.
        HasRootCategoryGroups = report.Library?.ReportFormat == ReportFormat.MultiItem;

        // General items come from the estimate itself, so they have no narrative and no number,
        // and they are never put in a group.
        GeneralItems = report.Estimate.Items
            .Where(estimateItem => estimateItem.IsIncluded)
            .Select(estimateItem => new EstimateItemViewModel(estimateItem, null, null))
            .ToList();

        //  loop though the narratives and add the items to each group respectively.
        ProcessNarratives(narrativesViewModel);

        // Totals are taken only after ProcessNarratives has filled the groups; otherwise narrative
        // items would be left out of every total.
        var items = GeneralItems
            .Concat(this.SelectMany(group => group.Items))
            .Select(itemViewModel => itemViewModel.EstimateItem)
            .ToList();

        Subtotal = items.Sum(item => item.Amount);
        TaxableSubtotal = items.Where(item => item.IsTaxable).Sum(item => item.Amount);
        HasTaxableItems = items.Any(item => item.IsTaxable);
        IsEmpty = items.Count == 0;
    }

    public Report Report { get; }
    public Estimate Estimate { get; }
    public bool HasRootCategoryGroups { get; }
    public IReadOnlyList<EstimateItemViewModel> GeneralItems { get; }
    public decimal GeneralSubtotal => GeneralItems.Sum(itemViewModel => itemViewModel.EstimateItem.Amount);

    public bool HasNarrativeItems => this.Any(group => group.Items.Count > 0);

    public decimal Subtotal { get; }

    public decimal TaxableSubtotal { get; }

    public bool HasTaxableItems { get; }

    public bool IsEmpty { get; }

    /// <summary>
    /// Only taxable items are taxed, and the tax is rounded to cents with halves away from zero.
    /// For example, 10.10 at 5 percent gives 0.505, which becomes 0.51.
    /// </summary>
    public decimal GetTax(decimal taxRatePercent) =>
        Math.Round(
            TaxableSubtotal * taxRatePercent / 100m,
            2,
            MidpointRounding.AwayFromZero);

    /// <summary>
    /// The grand total adds the tax to the subtotal of all included items, taxable or not.
    /// </summary>
    public decimal GetGrandTotal(decimal taxRatePercent) =>
        Subtotal + GetTax(taxRatePercent);

    public static EstimateViewModel GetPrintable(
        Report report,
        NarrativesViewModel narrativesViewModel)
    {
        var model = new EstimateViewModel(report, narrativesViewModel);

        // A null result means the estimate has no included items at all and has nothing to print.
        if (model is null || model.IsEmpty)
        {
            return null;
        }

        return model;
    }

    private void ProcessNarratives(NarrativesViewModel narrativesViewModel)
    {
        //  Create lookup structures before processing narratives.
        var categoryItems = new Dictionary<Category, List<EstimateItemViewModel>>();
        // Groups follow the order in which each root category is first met among the narratives.
        var orderedCategories = new List<Category>();

        //  List the estimate items of narratives with no category.
        var uncategorizedItems = new List<EstimateItemViewModel>();

        //  loop though each narratives and add its estimate items to each group respectively.
        foreach (var narrativeViewModel in narrativesViewModel.OfType<NarrativesViewModel.NarrativeViewModel>())
        {
            var items = narrativeViewModel.Narrative.EstimateItems
                .Where(estimateItem => estimateItem.IsIncluded)
                .ToList();

            // Narratives without included items add nothing, so no group is ever empty.
            if (items.Count == 0)
            {
                continue;
            }

            // The narrative view model's location is used as the item's narrative number.
            var itemViewModels = items
                .Select(estimateItem => new EstimateItemViewModel(
                    estimateItem,
                    narrativeViewModel.Narrative,
                    narrativeViewModel.Location))
                .ToList();

            //  Not using a category; add all the estimate items to the uncategorized items and continue.
            if (!HasRootCategoryGroups)
            {
                uncategorizedItems.AddRange(itemViewModels);
                continue;
            }

            //  continue if we can't find a root category for this item's narrative's hierarchy
            Category rootCategory = GetRootCategory(narrativeViewModel.Narrative);
            if (rootCategory is null)
            {
                uncategorizedItems.AddRange(itemViewModels);
                continue;
            }

            if (!categoryItems.TryGetValue(rootCategory, out var rootCategoryItems))
            {
                rootCategoryItems = new List<EstimateItemViewModel>();
                categoryItems[rootCategory] = rootCategoryItems;
                orderedCategories.Add(rootCategory);
            }

            rootCategoryItems.AddRange(itemViewModels);
        }

        // The ungrouped group always comes before the root category groups, and it is added only
        // when it has items.
        if (uncategorizedItems.Count > 0)
        {
            var group = new EstimateItemGroupViewModel(null, uncategorizedItems);
            // Items is the list given to the base constructor, so adding here fills this read-only
            // collection.
            Items.Add(group);
        }

        foreach (var rootCategory in orderedCategories)
        {
            var rootCategoryItems = categoryItems[rootCategory];
            var group = new EstimateItemGroupViewModel(rootCategory, rootCategoryItems);
            Items.Add(group);
        }
    }

    private static Category GetRootCategory(Narrative narrative)
    {
        var hierarchy = narrative.GetHierarchy();
        if (hierarchy is null)
        {
            return null;
        }

        // The first category in the narrative's hierarchy is taken as its root. A hierarchy with
        // no category gives null.
        return hierarchy.OfType<Category>().FirstOrDefault();
    }
}
