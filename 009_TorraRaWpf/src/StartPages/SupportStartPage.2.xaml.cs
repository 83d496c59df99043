/*
 * Builds the support page's email link at construction and opens any clicked hyperlink through the
 * shell.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using BriroZo.Wpf;

using TorraRa.Model;


namespace TorraRa.Wpf.StartPages;

public partial class SupportStartPage : DockPanel
{
	public SupportStartPage()
	{
		InitializeComponent();

		string email = "support@vendor.example";
		EmailHyperlink.Inlines.Add(email);
		EmailHyperlink.NavigateUri = new ("mailto:" + email);
	}

	void Hyperlink_Clicked(object? sender, RequestNavigateEventArgs e)
	{
		e.Handled = true;
		// UseShellExecute lets the operating system pick the handler for the URI, such as the mail
		// client for a mailto link. Marking the event handled stops the hyperlink's own
		// navigation.
		var info = new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true };
		Process.Start(info);
	}
}
