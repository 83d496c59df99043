/*
 * Searches the page context's categories for text and lets the user step through the matches or
 * open them as a results page. Results are cached in searchResults after the first search. The
 * cache is cleared when the text changes, when a checkbox changes, or when the page's active items
 * change. A private dependency property bound to PageBase.ActiveItemsProperty detects that last
 * case. Next and Previous move through the cached results and jump with JumpToDelegate. While a
 * jump runs, a flag stops it from clearing the cache.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TorraRa.Model;
using TorraRa.Wpf.Pages;
using TorraRa.Wpf.Windows;
using BriroZo.Wpf;
using BriroZo.Core.Search;

namespace TorraRa.Wpf.Controls
{
    public partial class SearchBar: DockPanel
    {
        /// <summary>
        /// Docks the bar at the top unless the Dock property is set otherwise.
        /// </summary>
        static SearchBar() => DockProperty.OverrideMetadata(typeof(SearchBar), new FrameworkPropertyMetadata(Dock.Top));

        public SearchBar()
        {
            InitializeComponent();
            InitializeCommands();
            MonitorActiveItems();
        }

        private void InitializeCommands() 
        => CommandBindings.Add(NavigationCommands.Search, Search_Executed, Search_CanExecute)
                          .Add(ApplicationCommands.Close, Close_Executed);

        private void Search_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // searchTerm is null until the text box holds something that TrimToNull does not
            // reduce to null.
            e.CanExecute = (searchTerm != null);
        }

        private void Search_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // The show-results and previous buttons pick their own modes; any other source
            // searches for the next match.
            var mode = (e.Source == ShowSearchResultsButton) ? SearchMode.ShowResults
                        : (e.Source == PrevSearchResultButton) ? SearchMode.Previous
                            : SearchMode.Next;
            PerformSearch(mode);
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // Closing only collapses the bar, so the cached results and search text remain.
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set only for the duration of a JumpToDelegate call, so the active-item change caused by
        /// that jump does not throw away the cached results.
        /// </summary>
        private bool ignoreActiveItems_Changed = false;
        private string? searchTerm;

        //
        // active items watcher
        //
        private static readonly DependencyProperty ActiveItemsWatcherProperty
            = DependencyProperty.Register("ActiveItemsWatcher", typeof(object), typeof(SearchBar), 
                                                                new FrameworkPropertyMetadata(null, (s, _) => (s as SearchBar)?.ActiveItems_Changed()));

        /// <summary>
        /// One-way binding from this element's PageBase.ActiveItemsProperty to the watcher
        /// property; the watcher's change callback runs ActiveItems_Changed.
        /// </summary>
        private void MonitorActiveItems()
            => this.SetBinding(ActiveItemsWatcherProperty, this, PageBase.ActiveItemsProperty, System.Windows.Data.BindingMode.OneWay, 
                        System.Windows.Data.UpdateSourceTrigger.PropertyChanged);

        private void ActiveItems_Changed()
        {
            if (ignoreActiveItems_Changed) return;

            ResetSearchResults();
        }

        public JumpToDelegate? JumpToDelegate { get; set; }
        public object? PageContext =>  PageBase.GetPageContext(this) ;

        /// <summary>
        /// The set of search results (or null if no search has been performed since the last reset)
        /// </summary>
        public HierarchicalSearch<ContextItem>.Results? searchResults { get; private set; }

        /// <summary>
        /// Clears the current search results.  The next search operation will initiate a new search of the document.
        /// </summary>
        public void ResetSearchResults() => searchResults = null;

        /// <summary>
        /// An unchecked or indeterminate checkbox gives null, which GetValueOrDefault turns into
        /// false.
        /// </summary>
        private bool ignoreCase           => IgnoreCaseCheckbox.IsChecked.GetValueOrDefault();
        private bool exactMatch           => ExactMatchCheckbox.IsChecked.GetValueOrDefault();
        private bool searchIncludedOnly   => SearchIncludedOnlyCheckbox.IsChecked.GetValueOrDefault();
        private ContextItem? ActiveItem => PageBase.GetActiveItem(this);

        private void PerformSearch(SearchMode searchMode)
        {
            // Does nothing unless the page context is a Context.
            if (PageContext is not Context context) return;

            if (searchResults is null)
            {
                var searchText = SearchTermTextBox.Text.TrimToNull();
                if (searchText is null) return;

                var textSearcher = new TextSearcher(searchText){IgnoreCase=ignoreCase, ExactMatch=exactMatch};
                // An item matches only when it passes the included-only filter, implements
                // IMultiTextSearchable, and TextSearcher.Search returns something other than -1
                // for its text.
                var hierarchicalSearch = new HierarchicalSearch<ContextItem>(
                    (item) => !(searchIncludedOnly && !item.IsIncluded) 
                              && item is IMultiTextSearchable searchableItem 
                              && textSearcher.Search(searchableItem.GetSearchableText()) != -1)
                {
                    ResultsAnchorItem=ActiveItem
                };

                // Cached; later calls reuse these results until ResetSearchResults clears them.
                searchResults = hierarchicalSearch.Search(context.Categories);
            }

            if (searchResults.Count == 0)
            {
                Prompts.Message("Not Found", "The search term '" + searchTerm + "' was not found");
                return;
            }

            // Formatted with group separators in the current culture, for example 1234 becomes
            // "1,234" under en-US.
            var countString = searchResults.Count.ToString("n0");
            if (searchMode == SearchMode.ShowResults)
            {
                // Uses "Result" only when the count is exactly 1, for example "1 Result" but "0
                // Results" or "12 Results".
                var resultsString = (searchResults.Count != 1) ? countString + " Results" : countString + " Result";
                var titleString = resultsString + " for '" + searchTerm + "'";
                var resultsPage = new SearchResultsPage(context, titleString, searchResults, JumpToDelegate);
                ((ContextEditorWindow)Window.GetWindow(this)).PushContent(resultsPage);
            } else
            {
                // jump to next result
                var isPrevSearch = (searchMode == SearchMode.Previous);

                var item = searchResults.GetNextResult(isPrevSearch); 
                // If the next result is already the active item, it advances once more so the jump
                // actually moves.
                if (item == ActiveItem) item = searchResults.GetNextResult(isPrevSearch);
                
                if (item is null) return;

                ignoreActiveItems_Changed = true;
                JumpToDelegate?.Invoke(item);
                ignoreActiveItems_Changed = false;
            }
        }

        private void SearchTermTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;

                // Modifiers are compared exactly: Ctrl+Enter shows results, Shift+Enter goes to
                // the previous match, and anything else, including Ctrl+Shift+Enter, goes to the
                // next.
                var mode = (e.KeyboardDevice.Modifiers == ModifierKeys.Control) ? SearchMode.ShowResults 
                            : (e.KeyboardDevice.Modifiers == ModifierKeys.Shift ) ? SearchMode.Previous 
                                : SearchMode.Next;
                PerformSearch(mode);
            }
        }

        private void SearchTermTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit throws away the cached results, so the next search starts over with the new
            // text.
            ResetSearchResults();
            searchTerm = SearchTermTextBox.Text.TrimToNull();
        }

        /// <summary>
        /// The checkboxes change how items match, so toggling one clears the cached results.
        /// </summary>
        private void ResetOnCheckedChanged(object sender, RoutedEventArgs e) => ResetSearchResults();

        /// <summary>
        /// Chosen from the button that sent the command or from the modifiers held with Enter.
        /// </summary>
        public enum SearchMode
        {
            Previous,
            Next,
            ShowResults
        }
    }
}
