/*
 * Shows an exception's message and stack trace in a modal dialog, with a word-wrap toggle and a
 * button that copies the same text to the clipboard.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
/// Dialog box used for displaying exception details to the user so that they can assist with troubleshooting.
/// </summary>
public partial class ExceptionDialog
{
    /// <summary>
    /// Blocks until the user closes the dialog, because ShowDialog runs modally.
    /// </summary>
    public static void Show(Exception e)
    {
        var dialog = new ExceptionDialog(e);
        dialog.ShowDialog();
    }

    private ExceptionDialog(Exception e)
    {
        InitializeComponent();

        this.RemoveWindowButtons(WindowButtons.All);

        Exception = e;
        // The text is built once here, so the text box and the clipboard copy always hold the same
        // string. A null StackTrace concatenates as empty.
        ExceptionText = "Exception: '" + Exception.Message + "'\n" + Exception.StackTrace;

        StackTraceTextBox.Text = ExceptionText;
    }

    public Exception Exception { get; }

    public string ExceptionText { get; }

    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
        // IsChecked is treated as non-null, so the check box must stay two-state.
        var isChecked = WordWrapCheckBox.IsChecked!.Value;

        StackTraceTextBox.TextWrapping = isChecked ? TextWrapping.Wrap : TextWrapping.NoWrap;
    }

    private void CopyToClipboard_Click(object sender, RoutedEventArgs e)
    {
        Clipboard.SetText(ExceptionText);

        var message = "Crash Details copied to the clipboard.\nPlease paste this in an email to support.\n\nYou may safely close this window.";
        MessageBox.Show(message, "Crash Details Copied");
    }
}
