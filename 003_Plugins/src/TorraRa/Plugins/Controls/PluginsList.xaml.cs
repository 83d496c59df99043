/*
 * Shows every plugin info held by the default plugins manager and turns a choice in the list into
 * a bubbling routed event that carries the chosen PluginInfo. ItemChosen drops any item that is
 * not a PluginInfo and raises PluginInfoChosen. The event's add and remove accessors attach
 * handlers to the registered routed event, so ancestor elements can also handle it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

#pragma warning disable CA1822

namespace TorraRa.Plugins.Controls;

public partial class PluginsList
{
    public static readonly RoutedEvent PluginInfoChosenEvent = EventManager.RegisterRoutedEvent("PluginInfoChosen", RoutingStrategy.Bubble, typeof(EventHandler<PluginInfoChosenEventArgs>), typeof(PluginsList));
    
    public PluginsList()
    {
        InitializeComponent();
        // Must come after InitializeComponent, which creates MainListBox from the XAML; before
        // that call the field is null.
        MainListBox.ItemsSource = PluginsManager.Default.AllPluginInfos;
    }
    
    public void ItemChosen(ListBox listBox, object chosenItem)
    {
        if (chosenItem is not PluginInfo pluginInfo)
            return;
        
        RaisePluginInfoChosen(pluginInfo);
    }
    
    public event EventHandler<PluginInfoChosenEventArgs> PluginInfoChosen
    {
        add => AddHandler(PluginInfoChosenEvent, value);
        remove => RemoveHandler(PluginInfoChosenEvent, value);
    }
    
    protected void RaisePluginInfoChosen(PluginInfo info)
    {
        var args = new PluginInfoChosenEventArgs(PluginInfoChosenEvent, info);
        RaiseEvent(args);
    }
    
    public class PluginInfoChosenEventArgs : RoutedEventArgs
    {
        public PluginInfo PluginInfo { get; }
        
        public PluginInfoChosenEventArgs(RoutedEvent routedEvent, PluginInfo pluginInfo) : base(routedEvent)
        {
            PluginInfo = pluginInfo;
        }
    }
}
