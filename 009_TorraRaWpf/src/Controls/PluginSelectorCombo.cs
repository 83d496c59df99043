/*
 * A combo box listing the plugin manager's plugin infos after a "None Assigned" entry, with index
 * 0 selected at first.
 */
using System.Windows;
using System.Windows.Controls;

using TorraRa.Plugins;

namespace TorraRa.Wpf.Controls;

public partial class PluginSelectorCombo : UserControl
{
    public PluginSelectorCombo()
    {
        InitializeComponent();
        MainComboBox.ItemsSource = PluginsManager.Default.AllPluginInfos.PrefixedWith("None Assigned");
        MainComboBox.SelectedIndex = 0;
    }

    public PluginInfo? SelectedPluginInfo
    {
        get => MainComboBox.SelectedItem as PluginInfo;
        set
        {
            MainComboBox.SelectedItem = value;
            // A null value, or one not in the list, leaves nothing selected, so this falls back to
            // index 0.
            if (SelectedPluginInfo is null)
                MainComboBox.SelectedIndex = 0;
        }
    }
}
