/*
 * Searches the page's context categories for text and steps through or lists the matching items.
 * PerformSearch builds a HierarchicalSearch from the text box and checkbox options and caches the
 * results in searchResults. The cache is cleared when the text, a checkbox or the page's active
 * items change. The active-item change is detected through a private dependency property bound to
 * PageBase.ActiveItemsProperty. Previous and Next jump to a result through JumpToDelegate, while
 * ShowResults opens a results page in the ContextEditorWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using TorraRa.Model;
using TorraRa.Wpf.Pages;
using TorraRa.Wpf.Windows;

using BriroZo.Core.Search;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Controls;

public partial class SearchBar : DockPanel
{
	#region Support Types

	public enum SearchMode
	{
		Previous,
		Next,
		ShowResults
	}
	
	#endregion
	
	#region Instance Data

	private static readonly DependencyProperty ActiveItemsWatcherProperty;

	/// <summary>
	/// While this flag is set, ActiveItems_Changed keeps the cached results, so jumping to a result
	/// does not discard them.
	/// </summary>
	private bool   ignoreActiveItems_Changed;
	/// <summary>
	/// Holds the trimmed text, or null when the box is blank; Search can only run while it is set.
	/// </summary>
	private string searchTerm;

	#endregion

	#region Command Handling

	private void InitializeCommands( ) =>
		CommandBindings
			.Add( NavigationCommands.Search, Search_Executed,    Search_CanExecute )
			.Add( ApplicationCommands.Close,  Close_Executed );

	#region Search

	private void Search_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled    = true;
		e.CanExecute = this.searchTerm is not null;
	}

	private void Search_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;

		// The button that raised the command sets the mode; any other source, such as a key
		// gesture, steps to the next result.
		var searchMode = e.Source == this.ShowSearchResultsButton ? SearchMode.ShowResults
		                 : e.Source == this.PrevSearchResultButton ? SearchMode.Previous
		                 : SearchMode.Next;

		PerformSearch( searchMode );
	}

	#endregion

	#region Close

	private void Close_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;

		this.Visibility = Visibility.Collapsed;
	}
	#endregion

	#endregion

	#region Construction

	static SearchBar( )
	{
		// The property is private and only bound in MonitorActiveItems, and its change callback is
		// the hook for active-item changes.
		ActiveItemsWatcherProperty =
			DependencyProperty
				.Register( "ActiveItemsWatcher",
				          typeof( object ),
				          typeof( SearchBar ),
				          new FrameworkPropertyMetadata( null, ( s, e ) => ( s as SearchBar )?.ActiveItems_Changed( ) ) );

		// Makes the bar dock to the top of its panel by default.
		DockPanel.DockProperty.OverrideMetadata( typeof( SearchBar ), new FrameworkPropertyMetadata( Dock.Top ) );
	}

	public SearchBar( )
	{
		InitializeComponent( );

		InitializeCommands( );
		MonitorActiveItems( );
	}
	#endregion

	#region Properties

	private bool ignoreCase   { get => IgnoreCaseCheckbox.IsChecked.GetValueOrDefault( ); }
	private bool exactMatch   { get => ExactMatchCheckbox.IsChecked.GetValueOrDefault( ); }
	private bool searchIncludedOnly { get => SearchIncludedOnlyCheckbox.IsChecked.GetValueOrDefault( ); }

	private ContextItem ActiveItem { get => PageBase.GetActiveItem( this ); }

	public JumpToDelegate JumpToDelegate { get; set; }

	public object PageContext => PageBase.GetPageContext( this );

	public HierarchicalSearch<ContextItem>.Results searchResults { get; private set; } = null;

	#endregion

	#region Methods

	public void ResetSearchResults( ) => this.searchResults = null;

	/// <summary>
	/// Binds the watcher property to this element's own PageBase.ActiveItemsProperty value, so a
	/// change there calls ActiveItems_Changed.
	/// </summary>
	private void MonitorActiveItems( ) =>
		this.SetBinding( SearchBar.ActiveItemsWatcherProperty,
		                 this,
		                 PageBase.ActiveItemsProperty,
		                 BindingMode.OneWay );

	private void ActiveItems_Changed( )
	{
		if( this.ignoreActiveItems_Changed == true ) return;
		
		ResetSearchResults( );	
	}
	
	
	private void PerformSearch( SearchMode searchMode )
	{
		var context = this.PageContext as Context;
		if( context is null ) return;

		// Results are built only when none are cached, so repeated Next or Previous calls move
		// through the same result set.
		if( this.searchResults is null )
		{
			var text = SearchTermTextBox.Text.TrimToNull( );
			if( text is null ) return;

			var textSearcher = new TextSearcher( text )
							   {
								   IgnoreCase = ignoreCase,
								   ExactMatch = exactMatch
							   };

			var search = new HierarchicalSearch<ContextItem>( item =>
			{
				// With the included-only option on, items that are not included are skipped before
				// their text is checked.
				if( searchIncludedOnly == true && item.IsIncluded == false )
				{
					return false;
				}

				var searchable = item as IMultiTextSearchable;
				if( searchable == null ) return false;
				var searchableText = searchable.GetSearchableText( );

				// Search returns -1 when the text is not found, so any other value counts as a
				// match.
				return !( textSearcher.Search( searchableText ) == -1 );
			} ) { ResultsAnchorItem = this.ActiveItem };

			this.searchResults = search.Search( context.Categories );
		}

		if( this.searchResults.Count == 0 )
		{
			Prompts.Message( "Not Found", $"The search term '{this.searchTerm}' was not found" );
			return;
		}

		var resultsCount = this.searchResults.Count.ToString( "n0" );
		if( searchMode == SearchMode.ShowResults )
		{
			// The count uses n0 formatting, so in a culture with comma group separators 1234 shows
			// as "1,234 Results", and exactly one shows as "1 Result".
			var resultsHeading = this.searchResults.Count != 1 ? $"{resultsCount} Results" : $"{resultsCount} Result";
			var title         = $"{resultsHeading} for '{this.searchTerm}'";

			var                page          = new SearchResultsPage( context, title, this.searchResults, JumpToDelegate );
			ContextEditorWindow window        = ( ContextEditorWindow )Window.GetWindow( this );
			window.PushContent( page );
		}
		else
		{
			var goBackwards = searchMode == SearchMode.Previous;
			var jumpTarget  = this.searchResults.GetNextResult( goBackwards );

			// If the first result found is the item already active, the search steps once more so
			// the jump moves to another item.
			if( jumpTarget == ActiveItem )
				jumpTarget = this.searchResults.GetNextResult( goBackwards );

			this.ignoreActiveItems_Changed = true;
			this.JumpToDelegate?.Invoke( jumpTarget );
			this.ignoreActiveItems_Changed = false;
		}
	}

	#endregion

	#region Event Handlers

	private void SearchTermTextBox_PreviewKeyDown( object sender, KeyEventArgs e )
	{
		if( e.Key == Key.Enter )
		{
			e.Handled = true;
			// Modifiers are compared exactly, so Ctrl+Enter shows the list and Shift+Enter goes
			// back. Ctrl+Shift+Enter and plain Enter both go forward.
			var searchMode = e.KeyboardDevice.Modifiers == ModifierKeys.Control ? SearchMode.ShowResults
			                 : e.KeyboardDevice.Modifiers == ModifierKeys.Shift ? SearchMode.Previous
			                 : SearchMode.Next;

			PerformSearch( searchMode );
		}
	}

	private void SearchTermTextBox_TextChanged( object sender, TextChangedEventArgs e )
	{
		ResetSearchResults( );
		this.searchTerm = SearchTermTextBox.Text.TrimToNull( );
	}

	private void ResetOnCheckedChanged( object sender, RoutedEventArgs e ) => ResetSearchResults( );
	#endregion

}
