/*
 * Code-behind for a general dialog that hosts any content above an OK/Cancel button row. Each
 * command is enabled unless its optional predicate returns false. On execute, the command runs its
 * optional action; if no action is set, it sets DialogResult to true or false, which closes a
 * window shown modally. Extra buttons can be added, and the window state key is stored through
 * WindowStateManager.
 */
using BriroZo.Win32;
using BriroZo.Wpf.Commands;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Windows;

#nullable enable

public partial class
DialogWindow
{
	/// <summary>
	/// Add returns the collection, which lets both bindings be written as one chained call.
	/// </summary>
	private void InitializeCommands()
	=>
	CommandBindings
		.Add(command:	DialogCommands.OK,
			 onExecute:	Ok_Executed,
			 canExecute:Ok_CanExecute)
		.Add(command:	DialogCommands.Cancel,
			 onExecute:	Cancel_Executed,
			 canExecute:Cancel_CanExecute);

	private void Ok_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// Without a predicate the command is always enabled.
		e.CanExecute = IsOkAllowed?.Invoke() ?? true;
	}

	private void Ok_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		// When OkAction is set, DialogResult is not touched, so the action must close the dialog
		// itself if closing is wanted.
		if (OkAction is not null)
			OkAction(this);

		else
			this.DialogResult = true;
	}

	private void Cancel_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = IsCancelAllowed?.Invoke() ?? true;
	}

	private void Cancel_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		// As with OK, a CancelAction replaces the default of setting DialogResult to false.
		if (CancelAction is not null)
			CancelAction(this);

		else
			this.DialogResult = false;
	}


	public static bool?
	ShowDialog(object content)
	{
		var
		dlg	=	new DialogWindow(content);

		var
		result = dlg.ShowDialog();

		return
		result;
	}

	public static bool?
	ShowDialog(
		Window owner,
		object content)
	{
		var
		dlg	=	new DialogWindow(content);

		var
		result = dlg.ShowDialog(owner);

		return
		result;
	}


	public
	DialogWindow(object content)
	{
		// The minimize and maximize buttons are removed before the XAML is loaded.
		this.RemoveWindowButtons(WindowButtons.Minimize|WindowButtons.Maximize);

		// InitializeComponent must run before DialogContent is set, because the content is written
		// to MainContentPresenter. The same holds for the button content properties.
		InitializeComponent();

		InitializeCommands();

		DialogContent		= content;
	}


	public	Func<bool>?
	IsOkAllowed
	{
		get;
		set;
	}

	public	Func<bool>?
	IsCancelAllowed
	{
		get;
		set;
	}

	public	Action<DialogWindow>?
	OkAction
	{
		get;
		set;
	}

	public	Action<DialogWindow>?
	CancelAction
	{	
		get;
		set;
	}

	public	object?
	OkButtonContent
	{
		get => this.OkButton.Content;
		set => this.OkButton.Content = value;
	}

	public	object?
	CancelButtonContent
	{
		get => this.CancelButton.Content;
		set => this.CancelButton.Content = value;
	}

	public	object?
	DialogContent
	{
		get => MainContentPresenter.Content;
		set => MainContentPresenter.Content = value;
	}


	/// <summary>
	/// Adapts a parameterless action into a Click handler that ignores the sender and event
	/// arguments.
	/// </summary>
	public void
	AddButton(string text, Action action)
	=>
	AddButton(text, handler: (s, e) => action());

	/// <summary>
	/// The button is appended after any existing ones in ButtonPanel. It is not tied to either
	/// command, so clicking it does not close the dialog by itself.
	/// </summary>
	public void
	AddButton(string text, RoutedEventHandler handler)
	{
		var
		button = new Button
		{
			Content	= text
		};

		button.Click += handler;

		ButtonPanel.Children.Add(button);
	}


	public string
	WindowStateKey
	{
		get => WindowStateManager.GetWindowStateKey(this);
		set => WindowStateManager.SetWindowStateKey(this, value);
	}
}
