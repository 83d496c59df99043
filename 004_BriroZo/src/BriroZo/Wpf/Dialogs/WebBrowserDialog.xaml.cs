/*
 * Shows an HTML string in a modal window through the static ShowHtml. The constructor is private,
 * so ShowHtml is the only entry point.
 */
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
///     Interaction logic for WebBrowserDialog.xaml
/// </summary>
public partial class WebBrowserDialog
{
	public static void ShowHtml(string html)
	{
		var dialog = new WebBrowserDialog(html);
		dialog.ShowDialog();
	}

	private WebBrowserDialog(string html)
	{
		// The state key is set before InitializeComponent, and every instance shares it.
		Windows.WindowStateManager.SetWindowStateKey(this, "WebBrowserDialog");

		InitializeComponent();

		// The markup is rendered from the string rather than loaded from a URI.
		MainWebBrowser.NavigateToString(html);
	}
}
