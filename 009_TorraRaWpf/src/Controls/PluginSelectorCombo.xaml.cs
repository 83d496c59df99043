/*
 * A user control around a combo box that lists a "None Assigned" entry ahead of the default
 * plugins manager's plugin infos. Selecting that entry reads back as null.
 */
using TorraRa.Plugins;
using BriroZo.Core;
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public partial class PluginSelectorCombo : UserControl
{
    public PluginSelectorCombo()
    {
        InitializeComponent();
        MainComboBox.ItemsSource = PluginsManager.Default.AllPluginInfos.PrefixedWith("None Assigned");
        MainComboBox.SelectedIndex  = 0;
    }

    public PluginInfo? SelectedPluginInfo 
    { 
        get => MainComboBox.SelectedItem as PluginInfo;
        set 
        {
            MainComboBox.SelectedItem = value;
            // A null value, or one not in the list, leaves nothing selected, so selection falls
            // back to the placeholder at index 0.
            if (SelectedPluginInfo == null)
            {
                MainComboBox.SelectedIndex = 0;
            }
        }
    }
}
