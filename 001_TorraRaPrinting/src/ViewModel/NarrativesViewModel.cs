/*
 * Flattens a report's category tree into one ordered list of view models for printing:
 * table-of-contents category entries, plain category headings and narratives, each narrative
 * carrying its numbered images. The constructor starts a depth-first walk in which
 * ProcessCategories emits a category, passes its included narratives to ProcessNarratives, then
 * recurses into subcategories. The walk shares state: the location trail that builds dotted
 * locations, the stack of open category view models that gathers used narrative type names, and
 * counters for narrative letters and report-wide image numbers. Summarized later filters the
 * finished list by narrative type.
 */
using System.Collections.ObjectModel;

using BriroZo.Core.Collections;
using BriroZo.Core.Formatters;
using BriroZo.Model;
using BriroZo.Printing;

using TorraRa.Model;

using Category = TorraRa.Model.Category;

namespace TorraRa.Printing.ViewModel;

/// <summary>
/// Pairs an included image with its number, which counts across the whole report starting at 1.
/// </summary>
public record AnnotatedImageViewModel(AnnotatedImage AnnotatedImage, int ImageNumber);

public class AnnotatedImageViewModelCollection(IList<AnnotatedImageViewModel> annotatedImageViewModels)
	: ReadOnlyCollection<AnnotatedImageViewModel>(annotatedImageViewModels);

public class NarrativesViewModel : ReadOnlyCollection<object>
{
	/// <summary>
	/// Position of the next narrative under the current TOC category; it is reset only when a TOC
	/// category is entered, so narratives in deeper non-TOC subcategories continue the same
	/// lettering.
	/// </summary>
	private int nextNarrativeIndex;
	private int nextImageNumber;
	/// <summary>
	/// Holds the current location parts: one number per open TOC category and, while a narrative is
	/// built, its letter.
	/// </summary>
	private Crumbtrail<object> tocLocationTrail = new() { Separator = "." };
	/// <summary>
	/// Open category view models from outer to inner; a category is pushed only if it was emitted.
	/// </summary>
	private Stack<CategoryViewModel> CategoryStack = new();

	/// <summary>
	/// The base gets an empty collection expression, which for IList becomes a mutable List that
	/// Items fills here; callers only see it read-only.
	/// </summary>
	public NarrativesViewModel(Report report, bool groupByType)
		: base([])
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
		// Computed once per level before any push, so all siblings get the same choice; the trail
		// only grows at TOC depth, so below it Count stays at NarrativeTocLevels.
		bool isTocDepth = tocLocationTrail.Count < Report.NarrativeTocLevels;

		foreach (var (categoryIndex, category) in categories
			.Where(category => category.IsIncluded)
			.Enumerated(false))
		{
			var includedNarratives = category
				.Narratives
				.Where(narrative => narrative.IsIncluded)
				.ToList();

			bool pushedCategory = false;

			if (isTocDepth)
			{
				tocLocationTrail.Push(categoryIndex + 1);
				nextNarrativeIndex = 0;

				var tocCategoryViewModel = new TocCategoryViewModel(
					category,
					tocLocationTrail.Count - 1,
					categoryIndex,
					tocLocationTrail.ToString());

				Items.Add(tocCategoryViewModel);
				CategoryStack.Push(tocCategoryViewModel);

				pushedCategory = true;
			}
			else if (includedNarratives.Count != 0)
			{
				// A category below TOC depth becomes a heading only when it has included
				// narratives of its own; its TocDepth is the number of TOC levels above it.
				var categoryViewModel = new CategoryViewModel(category, tocLocationTrail.Count);
				Items.Add(categoryViewModel);
				CategoryStack.Push(categoryViewModel);

				pushedCategory = true;
			}

			// Narratives come before subcategories, so each narrative follows its own category's
			// entry.
			ProcessNarratives(includedNarratives);
			ProcessCategories(category.Subcategories);

			if (isTocDepth)
			{
				tocLocationTrail.Pop(1);
			}

			if (pushedCategory)
			{
				CategoryStack.Pop();
			}
		}
	}

	private void ProcessNarratives(IEnumerable<Narrative> includedNarratives)
	{
		// OrderBy is stable, so narratives with the same sort index keep their report order.
		IEnumerable<Narrative> narratives = GroupByType
			? includedNarratives
				.OrderBy(NarrativeTypeManager.GetSortIndex)
			: includedNarratives;

		foreach (var narrative in narratives)
		{
			string letter = AlphaIndex.FromInt(nextNarrativeIndex + 1);
			tocLocationTrail.Push(letter);

			var annotatedImageViewModels = ProcessNarrativeImages(narrative);

			var narrativeType = NarrativeTypeManager.FromName(narrative.NarrativeTypeName);
			var narrativeViewModel = new NarrativeViewModel(
				narrative,
				narrativeType,
				tocLocationTrail.Count - 1,
				nextNarrativeIndex,
				tocLocationTrail.ToString(),
				annotatedImageViewModels);

			// The stack is not empty here: a category at TOC depth is always pushed, and one below
			// it is pushed when it has included narratives. The nearest plain heading records the
			// type, and every enclosing TOC category records it as well.
			if (CategoryStack.Peek() is not TocCategoryViewModel)
			{
				CategoryStack.Peek().UsedNarrativeTypeNames.Add(narrativeType.Name);
			}

			foreach (var category in CategoryStack.OfType<TocCategoryViewModel>())
			{
				category.UsedNarrativeTypeNames.Add(narrativeType.Name);
			}

			Items.Add(narrativeViewModel);

			tocLocationTrail.Pop(1);
			nextNarrativeIndex++;
		}
	}

	private AnnotatedImageViewModelCollection ProcessNarrativeImages(Narrative narrative)
	{
		List<AnnotatedImageViewModel> annotatedImageViewModels = new();
		foreach (AnnotatedImage annotatedImage in narrative
			.Images
			.Where(image => image.IsIncluded))
		{
			// Incremented before use, so the first included image of the report is number 1.
			nextImageNumber++;
			AnnotatedImageViewModel annotatedImageViewModel = new(annotatedImage, nextImageNumber);
			annotatedImageViewModels.Add(annotatedImageViewModel);
		}

		return new AnnotatedImageViewModelCollection(annotatedImageViewModels);
	}

	/// <summary>
	/// Creates a read-only version of the collection that includes only the specified narrative types.
	/// </summary>
	public ReadOnlyCollection<object> Summarized(IEnumerable<string> narrativeTypeNames)
	{
		HashSet<string> narrativeTypeNamesSet = narrativeTypeNames.ToHashSet(StringComparer.OrdinalIgnoreCase);

		List<object> list = new();
		CategoryViewModel? lastCategoryViewModel = null;
		// Only the nearest category seen before a matching narrative is kept, emitted once ahead
		// of it; categories without matching narratives are dropped.
		foreach (object item in this)
		{
			if (item is CategoryViewModel categoryViewModel)
			{
				lastCategoryViewModel = categoryViewModel;
				continue;
			}

			if (item is not NarrativeViewModel narrativeViewModel)
			{
				continue;
			}

			if (narrativeTypeNamesSet.Contains(narrativeViewModel.NarrativeType.Name))
			{
				if (lastCategoryViewModel != null)
				{
					// With TocDepth 0 no path levels are skipped and ToString adds no indent; the
					// copy keeps a TOC category's runtime type and shares the same
					// UsedNarrativeTypeNames set.
					CategoryViewModel summary = lastCategoryViewModel with { TocDepth = 0 };
					list.Add(summary);
					lastCategoryViewModel = null;
				}

				NarrativeViewModel viewModel = narrativeViewModel with
				{
					TocDepth = 0
				};

				list.Add(viewModel);
			}
		}

		return list.AsReadOnly();
	}

	/// <summary>
	/// Represents a view model for a <see cref="Model.Category"/>.
	/// </summary>
	public record CategoryViewModel(Category Category, int TocDepth)
	{
		public readonly HashSet<string> UsedNarrativeTypeNames = new();

		public bool IsTocEntry => this is TocCategoryViewModel;

		public virtual string Title => GetPath(" → ");

		/// <summary>
		/// Skips the first TocDepth hierarchy entries, leaving out levels already shown by TOC
		/// entries, and falls back to the category name when GetHierarchy returns null.
		/// </summary>
		public string GetPath(string separator)
			=> Category
				.GetHierarchy()?
				.Skip(TocDepth)
				.OfType<Category>()
				.Select(c => c.Name)
				.Join(separator) ?? Category.Name;

		public override string ToString()
		{
			// Two spaces per TOC level, so TocDepth 2 gives four spaces.
			string indent = new(' ', TocDepth * 2);
			return indent + GetPath(" > ");
		}
	}

	/// <summary>
	/// Represents a view model for <see cref="Narrative"/>.
	/// </summary>
	public record NarrativeViewModel(
		Narrative Narrative,
		NarrativeType NarrativeType,
		int TocDepth,
		int Index,
		string Location,
		AnnotatedImageViewModelCollection AnnotatedImageViewModels)
	{
		public override string ToString()
		{
			string indent = new(' ', TocDepth * 2);
			return $"{indent}{Location} [{NarrativeType.Name}] {Narrative.Summary}";
		}
	}

	/// <summary>
	/// Represents a view model for a <see cref="Model.Category"/>
	/// with information about table of contents location.
	/// </summary>
	public record TocCategoryViewModel(Category Category, int TocDepth, int Index, string TocLocation)
		: CategoryViewModel(Category, TocDepth)
	{
		/// <summary>
		/// Replaces the path title with the TOC location followed by only this category's own name.
		/// </summary>
		public override string Title => TocLocation + " " + Category.Name;

		public override string ToString()
		{
			string indent = new(' ', TocDepth * 2);
			return indent + Title;
		}
	}
}
