/*
 * Page that lists the context's documents and passes every selected Document to the editor
 * control. The grid layout is loaded from settings when the page is built and saved again before
 * it closes.
 */
using BriroZo.Wpf;
using BriroZo.Wpf.Extensions;
using BriroZo.Windows.Extensions;

namespace TorraRa.Wpf.Pages;

public partial class DocumentEditorPage
{
    public DocumentEditorPage(Context context) : base(context)
    {
        InitializeComponent();

        // Setup the documents list
        MainDocumentsList.ItemsSource = context.Documents;
        // Commands on the list are allowed only while the editor has no unsaved changes.
        MainDocumentsList.AllowCommands = () => !MainDocumentEditor.IsDirty;

        // Load layouts
        Settings.Current.LayoutDefinitions.Initialize("DocumentEditorPage", MainLayoutGrid);

        Loaded += DocumentEditorPage_Loaded;
    }

    private void DocumentEditorPage_Loaded(object sender, RoutedEventArgs e)
    {
        // Selection is ensured only after the page has loaded, not in the constructor.
        MainDocumentsList.EnsureSelection(true);
    }

    private void MainDocumentsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Every selected item of type Document is passed on, so a multi-selection gives the editor
        // several documents. Items of any other type are dropped.
        var documents = MainDocumentsList.SelectedItems.OfType<Document>().ToList();
        MainDocumentEditor.Documents = documents;
    }

    protected override void PreClose()
    {
        // Save layouts before closing
        Settings.Current.LayoutDefinitions.Save(MainLayoutGrid);
    }
}
