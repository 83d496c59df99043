/*
 * Fills the news page's rich text box from an embedded RTF resource when the page is constructed.
 */
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;
using TorraRa.Model;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.StartPages;

public partial class NewsStartPage : DockPanel
{
    public NewsStartPage()
    {
        InitializeComponent();

        Assembly currentAssembly = Assembly.GetExecutingAssembly();
        const string rtfFilePath = "TorraRa.Wpf.Resources.FauxNews.rtf";
        // Selecting everything first makes Selection.Load replace the whole document rather than
        // insert at the caret.
        MainRichTextBox.SelectAll();
        using (Stream rtfStream = currentAssembly.GetManifestResourceStream(rtfFilePath)!)
            MainRichTextBox.Selection.Load(rtfStream, DataFormats.Rtf);
    }
}
