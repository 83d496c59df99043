/*
 * Shows a heading above an editable copy of some text; Done hands the current text to the Finished
 * callback, which decides what to do with it.
 */
using System.Windows;
using System.Windows.Controls;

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

    public delegate void FinishedDelegate(string text);
    public FinishedDelegate Finished { get; }

    private void Done_Click(object sender, RoutedEventArgs e) => Finished(MainTextBox.Text);
}
