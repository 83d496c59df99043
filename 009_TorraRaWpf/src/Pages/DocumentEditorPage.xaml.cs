/*
 * Pairs a list of the context's documents with an editor: list selections are pushed into the
 * editor, list commands are blocked while the editor has unsaved edits, and the grid layout is
 * restored on construction and saved in PreClose.
 */
using TorraRa.Model;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace TorraRa.Wpf.Pages
{
 public partial class DocumentEditorPage : PageBase
 {
  public DocumentEditorPage(Context context) : base(context)
  {
   InitializeComponent();

   MainDocumentsList.ItemsSource = context.Documents;
   // The delegate reads IsDirty each time it is called, so it follows later edits.
   MainDocumentsList.AllowCommands = () =>
    {
     return !MainDocumentEditor.IsDirty;
    };

   Settings.Current.LayoutDefinitions.Initialize(nameof(DocumentEditorPage), MainLayoutGrid);

   Loaded += DocumentEditorPage_Loaded;
  }

  private void DocumentEditorPage_Loaded(object sender, RoutedEventArgs e)
  {
   // Selecting on Loaded gives the editor documents from the start.
   MainDocumentsList.EnsureSelection(true);
  }

  private void MainDocumentsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
  {
   var selectedDocuments = MainDocumentsList.SelectedItems.OfType<Document>().ToList();
   MainDocumentEditor.Documents = selectedDocuments;
  }

  protected override void PreClose()
  {
   Settings.Current.LayoutDefinitions.Save(MainLayoutGrid);
  }
 }
}
