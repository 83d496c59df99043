/*
 * Code-behind for a single-line text prompt whose OK button is enabled only while an optional
 * Validate callback returns no error text. Validation runs on load, on every text change and again
 * on OK, so the button state and the error line track the current input.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using BriroZo.Wpf.Windows;

namespace BriroZo.Wpf.Dialogs;

public partial class InputBox
{
	public InputBox()
	{
		InitializeComponent();

		// All title-bar buttons are removed, so closing relies on the dialog's own buttons.
		this.RemoveWindowButtons(WindowButtons.All);

			Loaded += (_, __) =>
			{
				// Validation runs once on load so the OK button and error text start out matching
				// the initial Value.
				RunValidation();
			};
	}

	public string? Message
	{
		get => MessageTextBlock.Text.TrimToNull();
		set => MessageTextBlock.Text = value;
	}

	public string? Value
	{
		// Reads return the TrimToNull form of the text, which is also what the validator receives.
		get => ValueTextBox.Text.TrimToNull();
		set => ValueTextBox.Text = value;
	}

	public string? ErrorText
	{
		get => ErrorTextBlock.Text.TrimToNull();
		set => ErrorTextBlock.Text = value;
	}

	public object? OkButtonContent
	{
		get => OkButton.Content;
		set => OkButton.Content = value;
	}

	public object? CancelButtonContent
	{
		get => CancelButton.Content;
		set => CancelButton.Content = value;
	}

	/// <summary>
	/// The delegate returns error text, and null or whitespace means the value is acceptable.
	/// </summary>
	public delegate string? ValidationDelegate(string? value);

	public ValidationDelegate? Validate { get; set; }

	private bool RunValidation()
	{
		ErrorText = Validate?.Invoke(Value);
		// With no Validate set, ErrorText becomes null, so every input is valid.
		var isValid = string.IsNullOrWhiteSpace(ErrorText);
		OkButton.IsEnabled = isValid;
		return isValid;
	}

	private void ValueTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
	{
		RunValidation();
	}

	private void OkButton_Click(object sender, RoutedEventArgs e)
	{
		// OK sets DialogResult, which closes the dialog, only if the value still validates at that
		// moment.
		if (RunValidation())
			DialogResult = true;
	}
}
