/*
 * WPF window code-behind; the constructor only loads the window's XAML-defined layout.
 */
using System.Windows;

namespace TorraRa.Plugins.Core.Dialogs;

public partial class PluginDialog : Window
{
	public PluginDialog()
	{
		InitializeComponent();
	}
}
