using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// List box bound to a DocumentCollection that handles New, Delete, MoveUp and MoveDown itself.
/// Each command is disabled or ignored while Documents is null.
/// </summary>
public class DocumentsListBox : EnhancedListBox
{
    private void InitializeCommands()
    {
        CommandBindings
            .Add(ApplicationCommands.New, New_Executed, New_CanExecute)
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
            .Add(CommonCommands.MoveUp, Move_Executed, Move_CanExecute)
            .Add(CommonCommands.MoveDown, Move_Executed, Move_CanExecute);
    }

    /// <summary>
    /// Determines if the <see cref="CommonCommands.MoveUp"/> and <see cref="CommonCommands.MoveDown"/>
    /// commands can be excuted.
    /// </summary>
    /// <param name="sender">Source of routed event</param>
    /// <param name="e">Arguments of routed event</param>
    private void Move_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Marked handled before any early return, so the query never routes on to bindings further
        // up the tree.
        e.Handled = true;

        // Only an explicit false from the callback blocks the command, and then CanExecute keeps
        // its default of false. With no callback set, commands are allowed.
        if (AllowCommands?.Invoke() == false) return;

        DocumentCollection documents = Documents;
        if (documents is null)
        {
            e.CanExecute = false;
            return;
        }

        // Non-Document items are skipped. The sequence is evaluated lazily, inside CanMoveUp or
        // CanMoveDown.
        var selectedDocuments = SelectedItems.OfType<Document>();

        // Only MoveUp and MoveDown are bound to this handler, so any command other than MoveUp
        // means MoveDown.
        e.CanExecute = e.Command == CommonCommands.MoveUp
            ? documents.CanMoveUp(selectedDocuments)
            : documents.CanMoveDown(selectedDocuments);
    }

    /// <summary>
    /// Executes the <see cref="CommonCommands.MoveUp"/> and <see cref="CommonCommands.MoveDown"/> command.
    /// </summary>
    /// <param name="sender">Source of routed event</param>
    /// <param name="e">Arguments of routed event</param>
    private void Move_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Keyboard focus is captured before the move and restored afterwards, so it ends on the
        // same element.
        IInputElement focusedElement = Keyboard.FocusedElement;

        e.Handled = true;

        DocumentCollection documents = Documents;
        if (documents is null) return;

        var selectedDocuments = SelectedItems.OfType<Document>();

        if (e.Command == CommonCommands.MoveUp)
            documents.MoveUp(selectedDocuments);
        else
            documents.MoveDown(selectedDocuments);

        focusedElement.Focus();
    }

    /// <summary>
    /// Executes the <see cref="ApplicationCommands.New"/> command.
    /// In this simple implementation only a new text document gets created.
    /// </summary>
    /// <param name="sender">Source of routed event</param>
    /// <param name="e">Arguments of routed event</param>
    private void New_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        DocumentCollection documents = Documents;
        if (documents is null) return;

        var document = new TextDocument { Name = "New Document" };

        // The document must be in the collection before it is selected, because the selection
        // takes only items present in ItemsSource.
        documents.Add(document);

        SelectedDocument = document;
    }

    /// <summary>
    /// Determines if the <see cref="ApplicationCommands.New"/> command can be executed.
    /// It is always true.
    /// </summary>
    /// <param name="sender">Source of routed event</param>
    /// <param name="e">Arguments of routed event</param>
    private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        if (AllowCommands?.Invoke() == false) return;

        e.CanExecute = true;
    }

    /// <summary>
    /// Determines if the <see cref="ApplicationCommands.Delete"/> command can be executed.
    /// The CanExecute value is returned whether there is at least one item in the collection.
    /// </summary>
    /// <param name="sender">Source of routed event</param>
    /// <param name="e">Arguments of routed event</param>
    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        if (AllowCommands?.Invoke() == false) return;

        // This checks the collection, not the selection. Delete_Executed returns early when
        // nothing is selected.
        e.CanExecute = Documents?.Count > 0;
    }

    /// <summary>
    /// Executes the <see cref="ApplicationCommands.Delete"/> command.
    /// </summary>
    /// <param name="sender">Source of routed event</param>
    /// <param name="e">Arguments of routed event</param>
    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        DocumentCollection documents = Documents;
        if (documents is null) return;

        // The selection is copied to a list first, because removing items changes SelectedItems
        // while it is read.
        List<Document> selectedDocuments = SelectedItems.OfType<Document>().ToList();
        if (selectedDocuments.Count == 0) return;

        /** Ask for confirmation */
        bool delete = selectedDocuments.Count == 1
            ? Prompts.Delete("Document", selectedDocuments[0].Name)
            : Prompts.DeleteMany(selectedDocuments.Count, "Documents");

        // If confirmation is declined, the collection is left unchanged.
        if (!delete) return;

        documents.RemoveMany(selectedDocuments);
    }

    /// <summary>
    /// Returns null when ItemsSource is not a DocumentCollection, which turns every command off.
    /// </summary>
    public DocumentCollection Documents
    {
        get => ItemsSource as DocumentCollection;
        set => ItemsSource = value;
    }

    /// <summary>
    /// A callback function that can be used to decide whether commands can be executed or not.
    /// This is typically used to decide whether a user (shop) has entered appropriate license data.
    /// </summary>
    /// <returns><c>true</c> if commands are allowed, <c>false</c> otherwise</returns>
    public delegate bool AllowCommandsDelegate();

    /// <summary>
    /// A callback function that can be used to decide whether commands can be executed or not.
    /// This is typically used to decide whether a user (shop) has entered appropriate license data.
    /// </summary>
    public AllowCommandsDelegate AllowCommands { get; set; }

    /// <summary>
    /// Lets a style keyed to this type, rather than the base list box style, supply the template.
    /// </summary>
    static DocumentsListBox() =>
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DocumentsListBox), new FrameworkPropertyMetadata(typeof(DocumentsListBox)));

    public DocumentsListBox() => InitializeCommands();

    /// <summary>
    /// The document currently selected in the list, or <c>null</c> if none.
    /// </summary>
    public Document SelectedDocument
    {
        get => SelectedItem as Document;
        set => SelectedItem = value;
    }

    /// <summary>
    /// Called when the <see cref="ControlTemplate"/> has been applied.
    /// Gives the control focus whenever a context menu is opened on the internal <c>ScrollViewer</c>.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // The template must supply a ScrollViewer named PART_MainScrollViewer.
        var scrollViewer = this.GetRequiredTemplatePart<ScrollViewer>("PART_MainScrollViewer");
        scrollViewer.ContextMenuOpening += MainScrollViewer_ContextMenuOpening;
    }

    /// <summary>
    /// Focus is taken here so that commands in the context menu route to this control's bindings.
    /// </summary>
    private void MainScrollViewer_ContextMenuOpening(object sender, ContextMenuEventArgs e) => Focus();
}
