/*
 * Code-behind for the agent editor; its constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Editors;

public partial class AgentEditor
{
    public AgentEditor()
    {
        InitializeComponent();
    }
}
