/*
 * Adds editing commands to a tree of print configurations and their report sections, opened from
 * the page context. The commands are add, rename, delete, move up and move down. Every handler
 * reads the tree's SelectedItem and acts on the item's OwningCollection, so the same code serves
 * both item types. Each handler sets Handled so the routed command is not passed on to ancestor
 * elements. After an add or delete, DeepSelectItem selects a nearby item so the tree keeps a
 * selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using TorraRa.Model.Printing;
using TorraRa.Wpf.Views.ReportSections;

using BriroZo.Wpf;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Controls;

public class PrintConfigurationsTree : TreeView
{
	#region Command Handling

	/// <summary>
	/// Each Add returns the collection, so the bindings chain; a command with no binding here is
	/// left to ancestors to handle.
	/// </summary>
	private void InitializeCommands( ) =>
		CommandBindings
			.Add( Wpf.Commands.Commands.AddPrintConfiguration, AddPrintConfiguration_Executed, AddPrintConfiguration_CanExecute )
			.Add( CommonCommands.Rename,
			      Rename_Executed,
			      Rename_CanExecute )
			.Add( ApplicationCommands.Delete,
			      Delete_Executed,
			      Delete_CanExecute )
			.Add( CommonCommands.MoveUp,
			      MoveUp_Executed,
			      MoveUp_CanExecute )
			.Add( CommonCommands.MoveDown,
			      MoveDown_Executed,
			      MoveDown_CanExecute );

	#region Add Print Configuration

	private void AddPrintConfiguration_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled = true;
		// Adding needs a page context, because the new configuration goes into its
		// PrintConfigurations collection.
		e.CanExecute = this.GetPageContext( ) != null;
	}

	private void AddPrintConfiguration_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;

		var configs = this.GetPageContext( )?.PrintConfigurations;
		if( configs == null ) return;

		// The names already in use go to the prompt, which can then refuse a duplicate name.
		var usedNames = configs.GetUsedNames( );

		if( Prompts
		   .GetName( "New Print Configuration",
		                    "Enter name for the new print configuration:",
		                    out var name,
		                    "New Configuration",
		                    usedNames ) == false )
			return;
		
		var newConfig            = new PrintConfiguration { Name = name };
		configs.Add( newConfig );
		
		// The new configuration is selected so the user can go on working with it straight away.
		this.DeepSelectItem( newConfig );
	}

	#endregion

	#region Rename

	private void Rename_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled    = true;
		e.CanExecute = this.SelectedItem is PrintConfiguration;
	}

	private void Rename_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;

		var config = this.SelectedItem as PrintConfiguration;
		if( config == null ) return;
		
		// Only the other configurations' names count as taken, so confirming the current name
		// unchanged is accepted.
		var usedNames = config.OwningCollection.GetUsedNamesExcluding( config );
		if( Prompts
		   .GetName( "Rename Print Configuration",
		                    "Enter new name:",
		                    out var name,
		                    config.Name,
		                    usedNames ) == false )
			return;

		config.Name = name;
	}

	#endregion

	#region Delete

	private void Delete_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled = true;
		// Both item types can be deleted; any other selection leaves Delete disabled.
		e.CanExecute = this.SelectedItem is PrintConfiguration || this.SelectedItem is ReportSectionInfo;
	}

	private void Delete_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;
		
		if( this.SelectedItem is PrintConfiguration config )
		{
			if( Prompts.Delete( "Print Configuration", config.Name ) == false )
				return;

			// The collection and the old index are kept in locals so they can be used after the
			// item is removed.
			var         configs   = config.OwningCollection;
			var oldIndex  = configs.IndexOf( config );
			config.OwningCollection.Remove( config );

			// The selection stays at the same position, or falls back to the new last item.
			// Example: deleting index 2 of three gives min(2, 1) = 1. Deleting the only
			// configuration gives -1, so nothing is selected.
			var newIndex = Math.Min( oldIndex, configs.Count - 1 );
			if( newIndex >= 0 )
			{
				this.DeepSelectItem( configs[ newIndex ] );
			}
		}
		else if( this.SelectedItem is ReportSectionInfo section )
		{
			if( Prompts.Delete( "Report Section", section.DisplayName ) == false )
				return;

			var secInfos  = section.OwningCollection;
			var oldIndex  = secInfos.IndexOf( section );
			secInfos.Remove( section );

			var newIndex = Math.Min( oldIndex, secInfos.Count - 1 );
			// If the last section is deleted, newIndex is -1 and the parent print configuration is
			// selected instead.
			var           selectionItem = newIndex < 0 ? ( object )secInfos.PrintConfiguration : secInfos[ newIndex ];

			this.DeepSelectItem( selectionItem );
		}
	}

	#endregion

	#region Move Up

	private void MoveUp_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled = true;
		// Whether the item can move is left to its owning collection; any other selection disables
		// the command.
		e.CanExecute = this.SelectedItem switch
		               {
			               PrintConfiguration config    => config.OwningCollection.CanMoveUp( config ),
			               ReportSectionInfo  section => section.OwningCollection.CanMoveUp( section ),
			               _                              => false
		               };
	}

	private void MoveUp_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;

		if( this.SelectedItem is PrintConfiguration config )
			config.OwningCollection.MoveUp( config );
		else if( this.SelectedItem is ReportSectionInfo section )
			section.OwningCollection.MoveUp( section );
	}

	#endregion

	#region Move Down

	private void MoveDown_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled = true;
		e.CanExecute = this.SelectedItem switch
		               {
			               PrintConfiguration config    => config.OwningCollection.CanMoveDown( config ),
			               ReportSectionInfo  section => section.OwningCollection.CanMoveDown( section ),
			               _                              => false
		               };
	}

	private void MoveDown_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;

		if( this.SelectedItem is PrintConfiguration config )
			config.OwningCollection.MoveDown( config );
		else if( this.SelectedItem is ReportSectionInfo section )
			section.OwningCollection.MoveDown( section );
	}

	#endregion

	#endregion

	#region Construction

	/// <summary>
	/// The default style key is overridden so WPF looks up a style for this type rather than the
	/// TreeView style.
	/// </summary>
	static PrintConfigurationsTree( ) =>
		DefaultStyleKeyProperty
			.OverrideMetadata( typeof( PrintConfigurationsTree ),
			                   new FrameworkPropertyMetadata( typeof( PrintConfigurationsTree ) ) );

	public PrintConfigurationsTree( )
	{
		InitializeCommands( );
	}

	#endregion
}
