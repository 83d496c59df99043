/*
 * Shows an exception's message and stack trace in a modal dialog, with a word-wrap toggle and a
 * button that copies the same text to the clipboard.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Dialogs;

public partial class ExceptionDialog
{
	public static void Show(Exception e)
	{
		// ShowDialog blocks the caller until the dialog is closed.
		new ExceptionDialog(e).ShowDialog();
	}
	
	private ExceptionDialog(Exception e)
	{
		this.InitializeComponent();
		this.RemoveWindowButtons(WindowButtons.All);
		this.Exception = e;
		// A null StackTrace, for example on an exception that was never thrown, becomes empty text
		// in the interpolation.
		this.ExceptionText = $"Exception: '{Exception.Message}'\n{Exception.StackTrace}";
		this.StackTraceTextBox.Text = this.ExceptionText;
	}
	
	public Exception Exception { get; }
	public string ExceptionText { get; }
	
	private void CheckBox_Checked(object sender, RoutedEventArgs e)
	{
		// An indeterminate (null) check state counts as unchecked, giving no wrapping.
		bool wrapText = this.WordWrapCheckBox.IsChecked.GetValueOrDefault();
		this.StackTraceTextBox.TextWrapping = wrapText ? TextWrapping.Wrap : TextWrapping.NoWrap;
	}
	
	private void CopyToClipboard_Click(object sender, RoutedEventArgs e)
	{
		Clipboard.SetText(this.ExceptionText);
		MessageBox.Show("Crash Details copied to the clipboard.\nPlease paste this in an email to support.\n\nYou may safely close this window.", "Crash Details Copied");
	}
}
