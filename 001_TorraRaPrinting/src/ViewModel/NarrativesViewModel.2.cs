/*
 * Flattens a report's tree of included categories into one ordered list of category headings and
 * narratives for printing. Categories shallower than Report.CategoryGroupingLevels become numbered
 * table-of-contents entries. Deeper categories become plain headings, and only when they hold
 * included narratives. Each narrative gets a letter part on its table-of-contents location, and
 * each image gets a number that runs through the whole report. A stack of open categories records
 * which narrative types occur beneath them, and Summarized filters the finished list by type.
 */
using System.Collections.ObjectModel;
using TorraRa.Model;
using BriroZo.Core.Collections;
using BriroZo.Core.Formatters;

namespace TorraRa.Printing.ViewModel;

public class NarrativesViewModel : ReadOnlyCollection<object>
{
    /// <summary>
    /// Holds the current table-of-contents path: one number per open table-of-contents category,
    /// plus a letter part pushed briefly for each narrative.
    /// </summary>
    private Crumbtrail<object> tocLocationTrail = new Crumbtrail<object>
        { Separator = "." };

    /// <summary>
    /// Reset at each table-of-contents category, so narrative letters restart there but keep
    /// counting through non-table-of-contents subcategories beneath it.
    /// </summary>
    private int nextNarrativeIndex = 0;

    /// <summary>
    /// Never reset, so image numbers start at 1 and run across all categories.
    /// </summary>
    private int nextImageNumber = 0;

    private Stack<CategoryViewModel> CategoryStack = new Stack<CategoryViewModel>();

    public NarrativesViewModel(Report report, bool groupByType) : base(new List<object>())
    {
        Report = report;
        GroupByType = groupByType;
        NarrativeTypeManager = new NarrativeTypeManager(report);
        ProcessCategories(report.Categories);
    }

    public Report Report { get; }
    public bool GroupByType { get; }
    public NarrativeTypeManager NarrativeTypeManager { get; }

    private void ProcessCategories(IEnumerable<Category> categories)
    {
        // The trail holds only table-of-contents ancestors at this point. With
        // CategoryGroupingLevels 2, levels one and two become table-of-contents entries and level
        // three does not.
        var tocMode = tocLocationTrail.Count < Report.CategoryGroupingLevels;
        var includedCategories = categories.Where(category => category.IsIncluded);
        
        // Index counts only included categories, so excluded ones leave no gap in the numbering.
        foreach (var (index, category) in includedCategories.Enumerated())
        {
            var includedNarratives = category.Narratives.Where(narrative => narrative.IsIncluded).ToList();

            var newItem = false;

            if (tocMode)
            {
                tocLocationTrail.Push(index + 1);
                nextNarrativeIndex = 0;
                // Depth is trail count minus one, so a top-level entry has depth 0.
                var tocCategory = new TocCategoryViewModel(category, tocLocationTrail.Count - 1, index, tocLocationTrail.ToString());
                Items.Add(tocCategory);
                CategoryStack.Push(tocCategory);
                newItem = true;
            }
            else if (includedNarratives.Count != 0)
            {
                //check to see if we have any included Narratives in this category
                //if we don't, there's no need to output a categories heading.
                var nonTocCategory = new CategoryViewModel(category, tocLocationTrail.Count);
                Items.Add(nonTocCategory);
                CategoryStack.Push(nonTocCategory);
                newItem = true;
            }

            // A category's own narratives come before its subcategories, so they sit directly
            // under its heading.
            ProcessNarratives(includedNarratives);
            ProcessCategories(category.Subcategories);

            // Each pop undoes only the push made above in this iteration, which restores the trail
            // and stack for the next sibling.
            if (tocMode) tocLocationTrail.Pop(1);
            if (newItem) CategoryStack.Pop();
        }
    }

    private void ProcessNarratives(IEnumerable<Narrative> includedNarratives)
    {
        // OrderBy is a stable sort, so narratives of the same type keep their original order.
        var includedNarrativesSorted = GroupByType
            ? includedNarratives.OrderBy(NarrativeTypeManager.GetSortIndex)
            : includedNarratives;

        foreach (var narrative in includedNarrativesSorted)
        {
            // The index is shifted by one, so the first narrative gets AlphaIndex of 1.
            string narrativeIndexString = AlphaIndex.FromInt(nextNarrativeIndex + 1);
            tocLocationTrail.Push(narrativeIndexString);

            var imageViewModels = ProcessNarrativeImages(narrative);

            // This throws if the narrative names a type absent from the manager.
            var narrativeType = NarrativeTypeManager.FromName(narrative.NarrativeTypeName);

            var narrativeViewModel = new NarrativeViewModel(
                narrative,
                narrativeType,
                tocLocationTrail.Count - 1,
                nextNarrativeIndex,
                tocLocationTrail.ToString(),
                imageViewModels);

            //add this type to the lists of used types in the current Category and all
            //ancestors (in the case of hierarchical TOC printing, this adds it to all Categories in the TOC that but
            //into before this Narrative

            var current = CategoryStack.Peek();

            // A plain heading records only the types of its own narratives, while every
            // table-of-contents ancestor records the types of its whole subtree.
            if (current is not TocCategoryViewModel)
                current.UsedNarrativeTypeNames.Add(narrativeType.Name);

            foreach (var cat in CategoryStack.OfType<TocCategoryViewModel>())
                cat.UsedNarrativeTypeNames.Add(narrativeType.Name);

            Items.Add(narrativeViewModel);
            // Popping the letter part returns the trail to category depth for the next narrative
            // or subcategory.
            tocLocationTrail.Pop(1);
            nextNarrativeIndex++;
        }
    }

    private AnnotatedImageViewModelCollection ProcessNarrativeImages(Narrative narrative)
    {
        var imageViewModels = new List<AnnotatedImageViewModel>();

        var includedImages = narrative.Images.Where(image => image.IsIncluded);

        foreach (var aImage in includedImages)
        {
            nextImageNumber++;
            var imageViewModel = new AnnotatedImageViewModel(aImage, nextImageNumber);

            imageViewModels.Add(imageViewModel);
        }

        var collection = new AnnotatedImageViewModelCollection(imageViewModels);
        return collection;
    }

    /// <summary>
    /// Return only narratives of the supplied type names.
    /// Generate headings as they occur.
    /// </summary>
    public ReadOnlyCollection<object> Summarized(IEnumerable<string> narrativeTypeNames)
    {
        // The set ignores case, matching how type names are compared elsewhere.
        var lookup = narrativeTypeNames.ToHashSet(StringComparer.OrdinalIgnoreCase);

        var newItems = new List<object>();

        CategoryViewModel? lastCategoryHeading = null;

        //we're not altering or removing any existing items, so we dont need to clone here
        foreach (var viewModel in this)
        {
            // TocCategoryViewModel derives from CategoryViewModel, so the first case catches both
            // kinds of heading.
            switch (viewModel)
            {
                case CategoryViewModel cvm:
                    // A heading is held back and emitted only if a matching narrative follows it;
                    // a heading with no match is dropped when the next heading replaces it.
                    lastCategoryHeading = cvm;
                    break;
                case NarrativeViewModel nvm:
                    if (!lookup.Contains(nvm.NarrativeType.Name)) continue;
                    if (lastCategoryHeading != null)
                    {
                        // The copy resets TocDepth to 0, which flattens indentation and makes
                        // GetPath skip no hierarchy entries.
                        var cat = lastCategoryHeading with { TocDepth = 0 };
                        newItems.Add(cat);
                        lastCategoryHeading = null; //clear it out so we don't reprint it
                    }

                    var narr = nvm with { TocDepth = 0 };
                    newItems.Add(narr);
                    break;
            }
        }

        return newItems.AsReadOnly();
    }

    public record CategoryViewModel(Category Category, int TocDepth)
    {
        public readonly HashSet<string> UsedNarrativeTypeNames = new();
        public bool IsTocEntry => this is TocCategoryViewModel;

        public virtual string Title => GetPath(" → ");

        public string GetPath(string separator)
        {
            // Skip(TocDepth) drops the first TocDepth entries: for a hierarchy A, B, C with
            // TocDepth 1, Title is "B → C".
            var hierarchy = Category.GetHierarchy();
            
            if (hierarchy == null) //shouldn't happen, at least one value should always exist for the current category
                return Category.Name; 
            
            var path = hierarchy.Skip(TocDepth).OfType<Category>().Select(c => c.Name).Join(separator);
            return path;
        }

        public override string ToString()
        {
            // Each depth level adds two spaces of indent, so depth 2 gives four.
            var indent = new string(' ', TocDepth * 2);
            return indent + GetPath(" > ");
        }
    }

    public record TocCategoryViewModel(Category Category, int TocDepth, int Index, string TocLocation)
        : CategoryViewModel(Category, TocDepth)
    {
        /// <summary>
        /// A table-of-contents entry shows its number and its own name instead of a path, for
        /// example "1.2 Name".
        /// </summary>
        public override string Title => TocLocation + " " + Category.Name;

        public override string ToString()
        {
            var indent = new string(' ', TocDepth * 2);
            return indent + Title;
        }
    }

    public record NarrativeViewModel(Narrative Narrative, NarrativeType NarrativeType, int TocDepth, int Index,
        string Location,
        AnnotatedImageViewModelCollection AnnotatedImageViewModels)
    {
        public override string ToString()
        {
            var indent = new string(' ', TocDepth * 2);
            return $"{indent}{Location} [{NarrativeType.Name}] {Narrative.Summary}";
        }
    }
}
