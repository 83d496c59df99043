using TorraRa.Model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// EnhancedListBox for managing Document objects in a DocumentCollection.
/// </summary>
/// <remarks>
/// All commands require the owning panel to have focus (IsKeyboardFocusWithin == true), which is currently 
/// only from within the ScrollViewer/ListBox/ListBoxItems.
/// </remarks>
public class DocumentsListBox : EnhancedListBox
{
    public delegate bool AllowCommandsDelegate();
    
    /// <summary>
    /// Delegate to check external conditions (like Printing) before executing commands.
    /// </summary>
    public AllowCommandsDelegate? AllowCommands { get; set; }

    static DocumentsListBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DocumentsListBox), new FrameworkPropertyMetadata(typeof(DocumentsListBox)));
    }

    public DocumentsListBox()
    {
        InitializeCommands();
    }

    /// <summary>
    /// Gets the associated DocumentCollection fron the ItemsSource property.
    /// </summary>
    public DocumentCollection? Documents
    {
        get { return ItemsSource as DocumentCollection; }
        set { ItemsSource = value; }
    }

    /// <summary>
    /// Gets the selected document in the list box.
    /// </summary>
    public Document? SelectedDocument
    {
        get { return SelectedItem as Document; }
        set { SelectedItem = value; }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        var scrollViewer = this.GetRequiredTemplatePart<ScrollViewer>("PART_MainScrollViewer");
        scrollViewer.ContextMenuOpening += MainScrollViewer_ContextMenuOpening;
    }

    // Without this the selection messes up on the scrollbar when using the context menu
    private void MainScrollViewer_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        // Focusing the list before the menu opens keeps command routing and IsKeyboardFocusWithin
        // on this control.
        Focus();
    }

    /// <summary>
    /// Initializes command bindings.
    /// </summary>
    private void InitializeCommands()
    {
        CommandBindings
            .Add(ApplicationCommands.New, New_Executed, New_CanExecute)
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
            // Native Move handlers for document management
            .Add(CommonCommands.MoveUp, Move_Executed, Move_CanExecute)
            .Add(CommonCommands.MoveDown, Move_Executed, Move_CanExecute);
    }

    #region MoveUp/MoveDown Command Methods

    private void Move_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // When the delegate returns false the handler leaves CanExecute at its default of false
        // but still marks the event handled, so the command is disabled here instead of bubbling
        // to an outer binding.
        if (AllowCommands?.Invoke() == false) return;
        
        var collection = Documents;
        if (collection is null)
        {
            e.CanExecute = false;
            return;
        }

        // Only Document items count; the collection decides whether the whole selection can shift,
        // so an empty selection is left to CanMoveUp/CanMoveDown.
        var selectedDocuments = SelectedItems.OfType<Document>();
        e.CanExecute = e.Command == CommonCommands.MoveUp
            ? collection.CanMoveUp(selectedDocuments)
            : collection.CanMoveDown(selectedDocuments);
    }

    private void Move_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The focused element is captured before the move because reordering the collection can
        // recreate item containers and drop keyboard focus; it is restored afterwards so repeated
        // MoveUp/MoveDown keeps working from the keyboard.
        var focusedControl = Keyboard.FocusedElement;
        e.Handled = true;
        
        var collection = Documents;
        if (collection is null) return;

        var selectedDocuments = SelectedItems.OfType<Document>();
        if (e.Command == CommonCommands.MoveUp)
            collection.MoveUp(selectedDocuments);
        else
            collection.MoveDown(selectedDocuments);
        
        focusedControl.Focus();
    }
    #endregion

    #region Create Command Methods
    private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        if (AllowCommands?.Invoke() == false) return;
        e.CanExecute = true;
    }

    private void New_Executed(object? sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var collection = Documents;
        if (collection is null) return;

        var newDocument = new TextDocument { Name = "New Document" };
        collection.Add(newDocument);
        // Assigning the new item replaces any multi-selection with just the new document.
        SelectedDocument = newDocument;  // This will either change/set or clear the selection
    }
    #endregion

    #region Delete Command Methods
    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        if (AllowCommands?.Invoke() == false) return;
        // Enabled whenever the list has any documents, even with nothing selected; Delete_Executed
        // then returns early on an empty selection. A null collection compares false.
        e.CanExecute = Documents?.Count > 0;
    }

    /// <summary>
    /// Deletes the selected documents from the collection.
    /// </summary>
    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var collection = Documents;
        if (collection is null) return;

        // Enumerate selected documents
        var selectedDocuments = SelectedItems.OfType<Document>().ToList();
        if (selectedDocuments.Count == 0) return;

        // Single or multiple;
        var isDeleted = selectedDocuments.Count == 1
                ? Prompts.Delete("Document", selectedDocuments[0].Name)
                : Prompts.DeleteMany(selectedDocuments.Count, "Documents");
        if (!isDeleted) return;

        // Delete all selected items.
        collection.RemoveMany(selectedDocuments);
    }
    #endregion
}
