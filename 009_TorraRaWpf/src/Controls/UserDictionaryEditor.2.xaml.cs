/*
 * Edits a sorted, observable set of user-defined spelling words through New and Delete commands
 * bound on the list box. Show gives the editor a copy of SpellCheck.UserDefinedWords and hosts it
 * in a modal dialog. Only the OK action, labelled Save, writes the edited set back, so cancelling
 * discards every change made in the editor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BriroZo.Core.Collections;

using BriroZo.Wpf;
using BriroZo.Wpf.Binders;
using BriroZo.Wpf.Extensions;
using BriroZo.Wpf.Spelling;
using BriroZo.Wpf.Windows;

namespace TorraRa.Wpf.Controls;

public partial class UserDictionaryEditor : UserControl
{
	#region Dependency Properties

	public static readonly DependencyProperty UserDefinedWordsProperty = DependencyProperty.Register(nameof(UserDefinedWords), typeof(ObservableSortedSet<string>), typeof(UserDictionaryEditor),
			new FrameworkPropertyMetadata(default));

	#endregion

	#region Constructors

	public UserDictionaryEditor()
	{
		InitializeComponent();
		InitializeCommands();
	}

	#endregion
	#region Methods

	private void InitializeCommands()
	{
		// These bindings sit on MainListBox, so they handle the commands only when they are routed
		// through the list box or its descendants.
		MainListBox.CommandBindings
				.Add(ApplicationCommands.New, NewWord_Executed)
				.Add(ApplicationCommands.Delete, DeleteWord_Executed, DeleteWord_CanExecute);
	}

	#endregion

	#region Properties

	// ReSharper disable once MemberCanBePrivate.Global
	public ObservableSortedSet<string>? UserDefinedWords
	{
		get => (ObservableSortedSet<string>)GetValue(UserDefinedWordsProperty);
		set => SetValue(UserDefinedWordsProperty, value);
	}

	/// <summary>
	/// The selection is copied into a new list, so later changes to the selection or to the set do
	/// not alter a list that is already taken.
	/// </summary>
	private IReadOnlyList<string> SelectedWords => MainListBox.SelectedItems.OfType<string>().ToList().AsReadOnly();

	#endregion

	#region Commands

	private void NewWord_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		// Clearing the selection also makes Delete unavailable through its CanExecute.
		MainListBox.SelectedItems.Clear();

		Prompts.GetText("New Word", "Enter the new word for the dictionary:", out var result);

		// Only a string result is added. Any other result leaves the set untouched.
		if (result is string word)
		{
			UserDefinedWords?.Add(word);
		}
	}

	private void DeleteWord_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// Delete is enabled only while at least one word is selected.
		e.CanExecute = !SelectedWords.IsEmpty();
	}

	private void DeleteWord_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		var words = SelectedWords;

		string title, message;

		var count = words.Count;

		// Any count other than one uses the plural form. For example, 3 selected words give the
		// title "Delete 3 Words".
		if (count != 1)
		{
			title = $"Delete {count} Words";
			message = $"Are you sure you want to delete the selected {count} words from your dictionary?";
		}
		else
		{
			message = "Are you sure you want to delete the word '" + words[0] + "' from your dictionary?";
			title = "Delete Word";
		}

		// Declining leaves every word in place.
		if (!Prompts.YesNo(title, message))
		{
			return;
		}

		foreach (var word in words)
		{
			UserDefinedWords?.Remove(word);
		}
	}

	#endregion

	#region Public Static Methods

	public static void Show()
	{
		// The spread builds a new collection, so edits do not reach SpellCheck until Save.
		var editor = new UserDictionaryEditor
				{ UserDefinedWords = [.. SpellCheck.UserDefinedWords] };

		var window = new DialogWindow(editor)
				{
						Title = "User Dictionary",
						OkAction = dialog =>
						{
							dialog.DialogResult = true;
							// On Save the edited set is converted back and replaces SpellCheck's
							// words. Closing any other way skips this step.
							SpellCheck.UserDefinedWords = editor.UserDefinedWords!.ToSortedSet();
						},
						SizeToContent = SizeToContent.WidthAndHeight,
						MinWidth = 300,
						MaxWidth = 600,
						MinHeight = 300,
						MaxHeight = 600
				};

		// With vertical scrolling disabled, the host passes its own height limit down to the
		// content instead of letting it grow unbounded.
		window.ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
		window.OkButton.Content = "Save";

		// The dialog is owned by the active window when there is one; otherwise it is shown
		// without an owner.
		if (Application.Current.GetActiveWindow() is { } parent)
		{
			window.ShowDialog(parent);
		}
		else
		{
			window.ShowDialog();
		}
	}

	#endregion
}
