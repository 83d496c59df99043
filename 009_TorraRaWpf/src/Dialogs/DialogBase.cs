/*
 * Gives dialogs a rounded Border base that routes DialogCommands.OK and Cancel to the optional
 * OkAction and CancelAction callbacks. Each command is enabled only while its callback is set.
 * When loaded, the dialog finds its host window and cancels every attempt to close that window
 * until the dialog is unloaded.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using BriroZo.Wpf;

using BriroZo.Model;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Dialogs;

public class DialogBase : Border
{
	private Window? _owningWindow;

	static DialogBase()
	{
		// Every DialogBase gets a default corner radius of 5 unless CornerRadius is set
		// explicitly.
		CornerRadiusProperty.OverrideMetadata( typeof(DialogBase), new FrameworkPropertyMetadata( new CornerRadius( 5 ) ) );
	}

	public DialogBase()
	{
		// InitializeCommands is virtual and called from this constructor, so an override runs
		// before the derived class's constructor body has run.
		InitializeCommands();
		Loaded   += Loaded_Handler;
		Unloaded += Unloaded_Handler;
	}

	protected virtual void InitializeCommands()
	{
		CommandBindings
			.Add(DialogCommands.OK    , OK_Executed    , OK_CanExecute    )
			.Add(DialogCommands.Cancel, Cancel_Executed, Cancel_CanExecute);
	}

	protected virtual void OK_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		// Marking the query handled stops it from bubbling to outer elements, which therefore
		// cannot re-enable or disable OK.
		e.Handled = true;
		e.CanExecute = OkAction != null;
	}

	protected virtual void OK_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;
		OkAction?.Invoke( this );
	}

	protected virtual void Cancel_CanExecute( object sender, CanExecuteRoutedEventArgs e )
	{
		e.Handled = true;
		e.CanExecute = CancelAction != null;
	}

	protected virtual void Cancel_Executed( object sender, ExecutedRoutedEventArgs e )
	{
		e.Handled = true;
		CancelAction?.Invoke( this );
	}

	/// <summary>
	/// Throws if Loaded has not run yet, or if Window.GetWindow found no window.
	/// </summary>
	protected Window OwningWindow => _owningWindow ?? throw new InvalidOperationException( "No owning window" );

	public delegate void OkActionDelegate     ( DialogBase dialog );
	public delegate void CancelActionDelegate ( DialogBase dialog );

	public OkActionDelegate?     OkAction     { get; set; }
	public CancelActionDelegate? CancelAction { get; set; }

	private void Loaded_Handler( object sender, RoutedEventArgs e )
	{
		_owningWindow = Window.GetWindow( this );
		// If the control is not in a window, _owningWindow stays null and this line throws.
		OwningWindow.Closing += OwningWindow_Closing;
	}

	private void Unloaded_Handler( object sender, RoutedEventArgs e )
	{
		OwningWindow.Closing -= OwningWindow_Closing;
	}

	private void OwningWindow_Closing( object? sender, CancelEventArgs e )
	{
		// Cancels any close of the owning window, whatever the source, for as long as the dialog
		// is loaded.
		e.Cancel = true;
	}
}
