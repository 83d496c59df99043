/*
 * Read-only editor with a single tab that shows a header and a centred plain-text message, with no
 * edited item or dirty check.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.TabbedEditors;



public class InfoOnlyEditor : EditorBase
{
    public InfoOnlyEditor(string header, string message)
    {
        InfoTab = new TabItem
        {
            Header = header,
            Content = message,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
        };

        Items.Add(InfoTab);
    }


    private TabItem InfoTab { get; }
}
