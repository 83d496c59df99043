/*
 * Code-behind for the settings page; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace TorraRa.Wpf.StartPages
{
    public partial class SettingsStartPage : DockPanel
    {


        public SettingsStartPage()
        {
            InitializeComponent();
        }
    }
}
