/*
 * The settings start page's code only loads its markup through InitializeComponent and adds no
 * behavior of its own.
 */
using System.CodeDom.Compiler;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

using TorraRa.Model;
using TorraRa.Core.Printing;

using BriroZo.Wpf;

namespace TorraRa.Wpf.StartPages;

/// <summary>
/// Interaction logic for SettingsStartPage.xaml
/// </summary>
public partial class SettingsStartPage : DockPanel
{
	public SettingsStartPage() => InitializeComponent();
}
