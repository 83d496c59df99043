/*
 * Code-behind for a list-picking dialog that wraps a ListBox, exposing its items, display path and
 * selection as properties. Choosing happens through SelectCommand, which the Select button and a
 * left double-click on an item use and which is allowed only while an item is selected. An
 * optional extra button runs a caller-supplied action with the dialog itself as its argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Input;
using BriroZo.Wpf.Windows;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
///     Interaction logic for ItemSelector.xaml
/// </summary>
public partial class ItemSelector
{
	private Action<ItemSelector>? _moreButtonAction;

	public ItemSelector()
	{
		// The command is created before InitializeComponent, so the property is already set when
		// markup loaded there refers to it.
		SelectCommand = new RelayCommand(SelectCommand_Executed, SelectCommand_CanExecute);

		InitializeComponent();
		this.RemoveWindowButtons(WindowButtons.Close);
	}

	public RelayCommand SelectCommand { get; }

	private bool SelectCommand_CanExecute(object? parameter)
	{
		return SelectedItem is not null;
	}

	private void SelectCommand_Executed(object? parameter)
	{
		// Setting DialogResult to true closes the dialog, and the caller then reads SelectedItem.
		DialogResult = true;
	}

	public string Prompt
	{
		get => MainTextBlock.Text;
		set => MainTextBlock.Text = value;
	}

	public IEnumerable? Items
	{
		get => MainListBox.ItemsSource;
		set => MainListBox.ItemsSource = value;
	}

	public string? DisplayMemberPath
	{
		get => MainListBox.DisplayMemberPath;
		set => MainListBox.DisplayMemberPath = value;
	}

	public object? SelectedItem
	{
		get => MainListBox.SelectedItem;
		// Setting a selection goes through SelectAndFocusItem rather than assigning SelectedItem
		// directly.
		set => MainListBox.SelectAndFocusItem(value);
	}

	public object? SelectButtonContent
	{
		get => SelectButton.Content;
		set => SelectButton.Content = value;
	}

	public object? MoreButtonContent
	{
		get => MoreButton.Content;
		set => MoreButton.Content = value;
	}

	public Action<ItemSelector>? moreButtonAction
	{
		get => _moreButtonAction;
		set
		{
			_moreButtonAction = value;
			// The extra button shows only while an action is set, and layout is re-measured
			// because collapsing or showing it changes the dialog's size.
			MoreButton.Visibility = value is not null ? Visibility.Visible : Visibility.Collapsed;
			InvalidateMeasure();
		}
	}

	private void MoreButton_Click(object sender, RoutedEventArgs e)
	{
		moreButtonAction?.Invoke(this);
	}

	private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		// Only the left button triggers selection, and TryExecute goes through the command, so a
		// double-click with nothing selected does nothing.
		if (e.ChangedButton == MouseButton.Left)
			SelectCommand.TryExecute();
	}
}
