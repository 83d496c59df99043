/*
 * Shows a dialog with a heading and editable text, and when Done is clicked passes the current
 * text to the callback given at construction.
 */
using System.Windows;

namespace TorraRa.Wpf.Dialogs;

/// <summary>
/// Interaction logic for ExpandedTextEditor.xaml
/// </summary>
public partial class ExpandedTextEditor : DialogBase
{
    public ExpandedTextEditor(string heading, string text, FinishedDelegate finished)
    {
        InitializeComponent();

        HeadingTextBlock.Text = heading;
        MainTextBox.Text = text;
        Finished = finished;
    }

    public FinishedDelegate Finished { get; }

    public delegate void FinishedDelegate(string text);

    private void Done_Click(object sender, RoutedEventArgs e)
    {
        // Passes the text as it stands at click time; this handler does not close the dialog.
        Finished.Invoke(MainTextBox.Text);
    }
}
