/*
 * Shows the default manager's plugin list in a list box. When ItemChosen receives a PluginInfo, it
 * raises the bubbling PluginInfoChosen routed event carrying that info, so any ancestor element
 * can react to the choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Plugins.Controls;

/// <summary>
/// Displays a list of plugins using a list box and corresponding command.
/// </summary>
public partial class PluginsList : UserControl
{
    public static readonly RoutedEvent PluginInfoChosenEvent = EventManager.RegisterRoutedEvent("PluginInfoChosen",
                                                               RoutingStrategy.Bubble, typeof(EventHandler<PluginInfoChosenEventArgs>), typeof(PluginsList));
    
    public PluginsList()
    {
        this.InitializeComponent();
        // The collection is read once here. Refresh assigns a new collection to AllPluginInfos, so
        // this list keeps the one that existed at construction.
        this.MainListBox.ItemsSource = PluginsManager.Default.AllPluginInfos;
    }

    public class PluginInfoChosenEventArgs(RoutedEvent routedEvent, PluginInfo pluginInfo)
                         : RoutedEventArgs(routedEvent)
    {
        public PluginInfo PluginInfo { get; } = pluginInfo;
    }
    public event EventHandler<PluginInfoChosenEventArgs> PluginInfoChosen
    {
        add    => AddHandler(PluginInfoChosenEvent, value);
        remove => RemoveHandler(PluginInfoChosenEvent, value);
    }
    protected void RaisePluginInfoChosen(PluginInfo info)
    {
        var e = new PluginInfoChosenEventArgs(PluginInfoChosenEvent, info);
        this.RaiseEvent(e);
    }

    public void ItemChosen(ListBox listBox, Object? chosenItem)
    {
        // A null item or any item that is not a PluginInfo returns without raising the event.
        if (chosenItem is not PluginInfo pluginInfo) return;
        this.RaisePluginInfoChosen(pluginInfo);
    }
}
