/*
 * Fills the news page's rich text box from an RTF file embedded in the assembly, replacing the
 * whole document the XAML created.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.StartPages
{
    public partial class NewsStartPage : DockPanel
    {


        public NewsStartPage()
        {
            InitializeComponent();

            Assembly thisExecutingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = "TorraRa.Wpf.Resources.FauxNews.rtf";

            //  Select all and replace the text with the contents of resourceName
            MainRichTextBox.SelectAll();

            // The name must match the embedded resource's manifest name exactly;
            // GetManifestResourceStream returns null when no resource has that name.
            using (Stream resourceStream = thisExecutingAssembly.GetManifestResourceStream(resourceName))
            {
                var range = MainRichTextBox.Selection;
                Debug.Assert(range != null);
                // The selection spans the whole document after SelectAll, so loading into it
                // replaces all existing content.
                range.Load(resourceStream, DataFormats.Rtf);
            }


        }
    }
}
