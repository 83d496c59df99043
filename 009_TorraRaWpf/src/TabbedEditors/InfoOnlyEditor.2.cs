/*
 * Shows one read-only tab with a header and a centered message. It derives from the non-generic
 * base, so it has no dirty check and never records a selected tab type.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.TabbedEditors
{
    public class InfoOnlyEditor : EditorBase
    {
        public InfoOnlyEditor(string header, string message)
        {
            InfoTab = new TabItem
            {
                Header = header,
                Content = message,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            Items.Add(InfoTab);
        }
        
        private TabItem InfoTab { get; }
    }
}
