using System.Windows;

namespace TorraRa.Plugins.Core.Dialogs;

/// <summary>
/// Defines a plugin dialog window.
/// </summary>
public partial class PluginDialog : Window
{
    /// <summary>
    /// This loads the markup in PluginDialog.xaml, which declares no content.
    /// </summary>
    public PluginDialog() => InitializeComponent();
}
