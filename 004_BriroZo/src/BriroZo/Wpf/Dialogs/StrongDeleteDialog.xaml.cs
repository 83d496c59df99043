/*
 * Code-behind for a delete confirmation that enables its Delete button only once the user types a
 * given confirmation word. The three-argument constructor builds the title and prompt from the
 * item type and optional name, and the bool-returning ShowDialog hides the base nullable result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using BriroZo.Wpf.Windows;

namespace BriroZo.Wpf.Dialogs;

public partial class StrongDeleteDialog
{
	public StrongDeleteDialog()
	{
		InitializeComponent();

		// Only the Close button is removed, so the dialog is dismissed through its own buttons.
		this.RemoveWindowButtons(WindowButtons.Close);
	}

	private readonly string? ConfirmationText;

	public StrongDeleteDialog(string itemTypeName, string? itemName, string confirmationText) : this()
	{
		ConfirmationText = confirmationText;

		Title = $"Permanently Delete {itemTypeName}?";
		// With no item name, the prompt refers to "the selected" items instead of naming one. Both
		// prompts tell the user the exact text to type.
		PromptTextBlock.Text = itemName is not null
			? $"You are about to permanently delete the following {itemTypeName.ToLower()}:\n\n\t{itemName}\n\nWARNING: This cannot be undone! Are you sure?\n\nType '{confirmationText}' to confirm:"
			: $"You are about to permanently delete the selected {itemTypeName.ToLower()}:\n\nWARNING: This cannot be undone! Are you sure?\n\nType '{confirmationText}' to confirm:";
	}

	public object? DeleteButtonContent
	{
		get => DeleteButton.Content;
		set => DeleteButton.Content = value;
	}

	public object? CancelButtonContent
	{
		get => CancelButton.Content;
		set => CancelButton.Content = value;
	}

	private void DeleteButton_Click(object sender, RoutedEventArgs e)
	{
		DialogResult = true;
	}

	private void ConfirmTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
	{
		// The comparison uses the current culture and ignores case, so typing "delete" matches
		// "DELETE". Each edit re-evaluates the button.
		DeleteButton.IsEnabled = string.Equals(ConfirmTextBox.Text, ConfirmationText, StringComparison.CurrentCultureIgnoreCase);
	}

	/// <summary>
	/// A null dialog result counts as not confirmed.
	/// </summary>
	public new bool ShowDialog() => base.ShowDialog() ?? false;
}
