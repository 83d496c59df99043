/*
 * Sets up the support page's email link in code and opens any clicked hyperlink with the shell's
 * default handler.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace TorraRa.Wpf.StartPages
{
    public partial class SupportStartPage : DockPanel
    {


        public SupportStartPage()
        {
            InitializeComponent();

            // The shown text and the mailto address are built from one string, so they always
            // match.
            var emailString = "Support@vendor.example";
            EmailHyperlink.Inlines.Add(emailString);
            EmailHyperlink.NavigateUri = new Uri("mailto:" + emailString);
        }


        private void Hyperlink_Clicked(object sender, RequestNavigateEventArgs e)
        {
            e.Handled = true;
            // UseShellExecute must be true so the URI goes to its registered handler; with it
            // false, the string would be started as an executable file name.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
