/*
 * Builds an interactive preview of a report's included categories and narratives: a contents tree
 * whose children come from GetTOCChildren, and a flat preview list that ViewModel builds once, at
 * construction, by walking the category tree depth-first. Categories within
 * Settings.CategoryGroupingLevels get dotted outline numbers kept on a TocStack, while deeper ones
 * appear only as name paths, and each narrative gets its section's location plus a running index.
 * Clicking a contents row or a jump link maps the bound view model back to its Category or
 * Narrative, closes the page, then passes the item to the supplied JumpToDelegate.
 */
using BriroZo.Core;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TorraRa.Wpf.Pages {
   public partial class InteractivePreviewPage : PageBase {
      /// <summary>
      /// Static and mutable, so values read here apply to every page built afterwards; they are
      /// read when the page is built and, for ImagesPerRow, again by the converters.
      /// </summary>
      public static class Settings {
         /// <summary>
         /// Number of category levels that are numbered and shown in the contents tree; deeper
         /// categories only show as sub-paths in the preview list.
         /// </summary>
         public static int CategoryGroupingLevels = 2;
         /// <summary>
         /// Column count for the narrative image grid; zero or less hides the images entirely
         /// through ImagesVisibilityConverter.
         /// </summary>
         public static int ImagesPerRow           = 3;
      }


      public InteractivePreviewPage(Report report, JumpToDelegate jumpToDelegate) : base(report) {
         Report = report;
         JumpToDelegate = jumpToDelegate;
         InitializeComponent();

         // A deferred LINQ query, so the tree model and the preview view model each evaluate it
         // separately.
         IEnumerable<Category> tocCategories = report.Categories.Where(category => category.IsIncluded);
         TreeListViewModel tocTreeModel = new(GetTOCChildren, tocCategories);
         TOCTreeList.ItemsSource = tocTreeModel;

         PreviewViewModel = new(tocCategories);
         PreviewListBox.ItemsSource = PreviewViewModel;
      }


      public Report Report { get; }
      private JumpToDelegate JumpToDelegate { get; }
      private ViewModel PreviewViewModel    { get; }


      private IEnumerable? GetTOCChildren(object parentItem) {
         // Returning null marks the row as a leaf, so the tree stops expanding at the grouping
         // depth.
         if (parentItem is Category category && category.HierarchyLevel < Settings.CategoryGroupingLevels)
            return category.Subcategories.Where(subcategory => subcategory.IsIncluded);
         else
            return null;
      }


      /// <summary>
      /// Yields included subcategories first, then included narratives; anything other than a
      /// Category yields an empty sequence.
      /// </summary>
      private IEnumerable GetPreviewChildren(object parentItem) {
         if (parentItem is Category category) {
            IEnumerable<Category> includedSubcategories = category.Subcategories.Where(subcategory => subcategory.IsIncluded);
            foreach (Category subcategory in includedSubcategories)
               yield return subcategory;
            IEnumerable<Narrative> includedNarratives = category.Narratives.Where(narrative => narrative.IsIncluded);
            foreach (Narrative narrative in includedNarratives)
               yield return narrative;
         }
      }


      /// <summary>
      /// Resolves both raw model items and the preview view models to the model item a jump
      /// targets; unknown data contexts give null, which the callers treat as nothing to do.
      /// </summary>
      private ContextItem? GetContextItemFromDataContext(object dataContext) {
         if (dataContext is ContextItem contextItem)
            return contextItem;
         if (dataContext is CategoryViewModel categoryVM)
            return categoryVM.Category;
         if (dataContext is CategorySubPathViewModel subPathVM)
            return subPathVM.Category;
         if (dataContext is NarrativeViewModel narrativeVM)
            return narrativeVM.Narrative;
         return null;
      }


      public object CreateJumpToToolTip(object value) {
         ContextItem? contextItem = GetContextItemFromDataContext(value);
         // A null context item also falls to the generic text.
         return contextItem switch {
            Category category => $"Jump to category '{category.Name}' in the editor",
            Narrative narrative => "Jump to narrative in the editor",
            _ => "Jump to item in the editor"
         };
      }


      private void Jumplink_MouseDown(object sender, MouseButtonEventArgs e) {
         if (sender is FrameworkElement senderElement
         && GetContextItemFromDataContext(senderElement.DataContext) is ContextItem contextItem) {
            // The page is closed before the delegate receives the item, so the jump happens with
            // the preview already dismissed.
            ClosePage();
            JumpToDelegate.Invoke(contextItem);
         }
      }


      private void TocItem_Clicked(object sender, RoutedEventArgs e) {
         // Contents rows wrap their item in a TreeListItemViewModel.
         if (sender is FrameworkElement { DataContext: var dataContext }
         && GetContextItemFromDataContext(dataContext is TreeListItemViewModel row ? row.Item : dataContext) is ContextItem contextItem) {
            ClosePage();
            JumpToDelegate.Invoke(contextItem);
         }
      }


      [InUse("ImagesVisibilityConverter", "Used in the ItemsControl in the NarrativeImagesGrid")]
      private object ImagesVisibilityConverter(object value) {
         // The direct cast throws if the binding supplies anything other than a
         // NarrativeViewModel.
         var narrativeVM = (NarrativeViewModel)value;
         return Settings.ImagesPerRow > 0 && narrativeVM.IncludedImages.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
      }


      [InUse("ConvertImagesPerRow", "Used in the ItemsControl.ItemsPanel in the NarrativeImagesGrid")]
      private object ConvertImagesPerRow(object value)
         => Settings.ImagesPerRow;


      public class TocStack : Stack<object> {
         /// <summary>
         /// Stack enumerates from the top down, so reversing yields root-first order: pushing 1,
         /// then 2, then the narrative part gives "1.2." followed by that part.
         /// </summary>
         public override string ToString()
            => this.Reverse().Join(".", false);
      }


      /// <summary>
      /// Items is the wrapped list, writable only from inside, so the collection is filled during
      /// construction and read-only to consumers afterwards.
      /// </summary>
      public class ViewModel : ReadOnlyCollection<object> {
         internal ViewModel(IEnumerable<Category> categories)
         : base(new List<object>() as IList<object>) {
            int narrativeIndex = 0;
            processCategories(new(), categories, 0, ref narrativeIndex);
         }


         private void processCategories(TocStack tocStack, IEnumerable<Category> categories, int currentDepth, ref int narrativeIndex) {
            // For example, with two grouping levels, depths 0 and 1 are numbered and depth 2 and
            // below are not.
            bool isInToc = currentDepth < InteractivePreviewPage.Settings.CategoryGroupingLevels;
            // Counts only included siblings, so excluded categories leave no gaps in the
            // numbering.
            int tocIndex = 0;
            foreach (Category category in categories.Where(category => category.IsIncluded)) {
               ++tocIndex;
               if (isInToc) {
                  tocStack.Push(tocIndex);
                  // narrativeIndex is shared by ref, so resetting it here starts each numbered
                  // section at one, while unnumbered descendants keep counting on: a section with
                  // two narratives whose deeper subcategory has one more gives that one index 3
                  // under the same location.
                  narrativeIndex = 0;
               }

               List<Narrative> includedNarratives = category.Narratives.Where(narrative => narrative.IsIncluded).ToList();
               if (isInToc) {
                  string tocLocation = tocStack.ToString();
                  CategoryViewModel categoryVM =
                     currentDepth == 0 ? new RootCategoryViewModel(category, tocLocation)
                                       : new CategoryViewModel(category, tocLocation);
                  Items.Add(categoryVM);
               } else if (includedNarratives.Count > 0) {
                  var subPathVM = new CategorySubPathViewModel(category, Settings.CategoryGroupingLevels);
                  Items.Add(subPathVM);
               }

               if (includedNarratives.Count > 0)
                  processIncludedNarratives(tocStack, includedNarratives, ref narrativeIndex);

               // Runs after this category's own narratives, so they appear before its
               // subcategories, and before the pop, so nested numbers extend this category's
               // location.
               processCategories(tocStack, category.Subcategories, currentDepth + 1, ref narrativeIndex);
               if (isInToc)
                  tocStack.Pop();
            }
         }


         private void processIncludedNarratives(TocStack tocStack, IEnumerable<Narrative> includedNarratives, ref int narrativeIndex) {
            foreach (Narrative narrative in includedNarratives) {
               ++narrativeIndex;
               // The narrative's part is pushed only while building its location and popped
               // straight after, leaving the stack as the caller had it.
               string tocLocationPart = BriroZo.Core.Formatters.AlphaIndex.FromInt(narrativeIndex);
               tocStack.Push(tocLocationPart);
               string tocLocation = tocStack.ToString();
               var narrativeViewModel = new NarrativeViewModel(narrative, tocLocation);
               Items.Add(narrativeViewModel);
               tocStack.Pop();
            }
         }


         /// <summary>
         /// Only numbered categories have CategoryViewModel entries, so deeper categories give
         /// null.
         /// </summary>
         public CategoryViewModel? GetViewModelForCategory(Category category)
            => Items.OfType<CategoryViewModel>()
                    .FirstOrDefault(cvm => cvm.Category == category);
      }


      /// <summary>
      /// Marks top-level categories by type alone; it adds no data to CategoryViewModel.
      /// </summary>
      public class RootCategoryViewModel : CategoryViewModel {
         public RootCategoryViewModel(Category category, string tocLocation) : base(category, tocLocation) {
            // empty
         }
      }

      public class CategoryViewModel {
         public CategoryViewModel(Category category, string tocLocation) {
            Category = category;
            TocLocation = tocLocation;
         }

         public Category Category    { get; }
         public string   TocLocation { get; }

         public override string ToString() => TocLocation + " " + Category.Name;
      }


      public class CategorySubPathViewModel {
         public CategorySubPathViewModel(Category category, int tocDepth) {
            Category = category;
            // Drops the first tocDepth categories that GetHierarchy yields, so a four-category
            // hierarchy with tocDepth 2 keeps the last two names.
            List<string> fullCategoryPath = category.GetHierarchy().OfType<Category>().Skip(tocDepth).Select(c => c.Name).ToList();
            CategorySubPath = new ReadOnlyCollection<string>(fullCategoryPath);
            // Computed once, since the path is fixed when the view model is built.
            _toString = CategorySubPath.Join(" > ");
         }


         private string _toString;


         public Category                 Category        { get; }
         public ReadOnlyCollection<string> CategorySubPath { get; }
         public override string            ToString()    => _toString;
      }


      internal class NarrativeViewModel : INotifyPropertyChanged {

         public NarrativeViewModel(Narrative narrative, string tocLocation) {
            Narrative = narrative;
            TocLocation = tocLocation;
            // The handler stays attached for as long as the narrative holds this event
            // subscription.
            narrative.PropertyChanged += Narrative_PropertyChanged;
         }


         public event PropertyChangedEventHandler? PropertyChanged;


         private void OnPropertyChanged(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
         }


         private void Narrative_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
               // FullText falls back to Summary, so a change to either can alter the displayed
               // text.
               case nameof(Narrative.Summary):
               case nameof(Narrative.FullText):
                  OnPropertyChanged(nameof(FullText));
                  break;
            }
         }

         public Narrative Narrative    { get; }
         public string Summary         => Narrative.Summary;
         public string TocLocation     { get; }

         public string FullText {
            get =>
               Narrative.FullText.TrimToNull() ?? Narrative.Summary;
            set {
               string? fullText = value.TrimToNull();
               // Text equal to the summary is stored as null, so the fallback in the getter
               // reproduces it rather than keeping a copy.
               Narrative.FullText = fullText is null || fullText.Equals(Narrative.Summary) ? null : fullText;
               OnPropertyChanged(nameof(FullText));
            }
         }

         public IEnumerable<BriroZo.Model.AnnotatedImage> IncludedImages
            => Narrative.Images.Where(ai => ai.IsIncluded);

         public override string ToString() => TocLocation + " " + Narrative.Summary;
      }
   }
}
