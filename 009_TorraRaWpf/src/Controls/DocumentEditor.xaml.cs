/*
 * A WPF editor panel for the document list in Documents that shows name and content text boxes
 * only when exactly one document is selected, and a message otherwise. Save validates the name and
 * writes the text boxes into the model; Cancel and the "No" answers reload the text boxes from the
 * model. IsDirty compares the model with the TrimToNull'd text box values. Unsaved edits are
 * checked when the window closes, when focus leaves the panel for elsewhere in the window, when
 * Documents is replaced, and through the ISupportsIsDirtyCheck members, while unloading saves
 * without asking.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;

namespace TorraRa.Wpf.Controls;

public partial class DocumentEditor : LayerPanel, ISupportsIsDirtyCheck
{
    private void InitializeCommands() =>
        CommandBindings
         .Add(ApplicationCommands.Save, Save_Executed, Save_CanExecute)
         .Add(CommonCommands.Cancel, Cancel_Executed, Cancel_CanExecute);

    /// <summary>
    /// Save and Cancel are both enabled only while IsDirty holds, so neither acts with zero or
    /// several documents selected.
    /// </summary>
    private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = IsDirty;
    }

    private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        UpdateModelFromUI();
    }

    private void Cancel_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = IsDirty;
    }

    private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // Text box edits are overwritten with the model values only after the user confirms the
        // discard.
        if (Prompts.DiscardChanges())
        {
            UpdateUIFromModel();
        }
    }

    private List<Document> _documents = new();

    public DocumentEditor()
    {
        InitializeComponent();
        InitializeCommands();

        // Documents starts empty here, so the panel first shows "No Document Selected".
        UpdateUIFromModel();
        Loaded += DocumentEditor_Loaded;
    }

    private void DocumentEditor_Loaded(object sender, RoutedEventArgs e)
    {
        // Detaching keeps a later Loaded from subscribing Unloaded and the window's Closing a
        // second time.
        Loaded    -= DocumentEditor_Loaded;
        Unloaded  += DocumentEditor_Unloaded;
        Window.GetWindow(this).Closing += Window_Closing;
    }

    private void DocumentEditor_Unloaded(object sender, RoutedEventArgs e) => UpdateModelFromUI();

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (!IsDirty)
        {
            return;
        }

        switch (Prompts.SaveChanges())
        {
            case Prompts.YesNoCancelResult.Yes:
                // A failed save (blank or duplicate name) cancels the close, so the window stays
                // open with the edits intact.
                e.Cancel = !UpdateModelFromUI();
                return;
            case Prompts.YesNoCancelResult.No:
                UpdateUIFromModel();
                return;
            default:
                // Any other answer, such as Cancel, keeps the window open.
                e.Cancel = true;
                return;
        }
    }

    public List<Document> Documents
    {
        get => _documents;

        set
        {
            // Pending edits are written to the outgoing selection before the list is replaced,
            // because UpdateUIFromModel below would otherwise overwrite them. A rejected save
            // keeps the outgoing document, and its edits, in the editor.
            if (!UpdateModelFromUI() && IsDirty)
                return;
            _documents = value;
            UpdateUIFromModel();
            NameTextBox.Focus();
        }
    }

    /// <summary>
    /// Null for zero or several documents, which makes IsDirty false in both cases.
    /// </summary>
    public Document? Document => Documents.Count is 1 ? Documents[0] : null;

    private string? ProposedName => NameTextBox.Text.TrimToNull();
    private string? ProposedContent => ContentTextBox.Text.TrimToNull();

    public bool IsDirty
    {
        get
        {
            var doc = Document;
            if (doc is null)
                return false;

            if (doc.Name != ProposedName)
                return true;

            // Only text documents compare content; for any other type only the name counts, so the
            // "PDF Document" placeholder never marks the editor dirty.
            if (doc is TextDocument td)
                return td.Content != ProposedContent;

            return false;
        }
    }

    private void UpdateUIFromModel()
    {
        if (Documents.Count != 1)
        {
            MainLabeledPanel.Visibility = Visibility.Collapsed;
            NoEditorMessage.Visibility = Visibility.Visible;

            // For example, with an empty list the message reads "No Document Selected"; with three
            // documents it reads "Multiple Documents Selected".
            NoEditorMessage.Text = Documents.Count == 0 ? "No Document Selected" : "Multiple Documents Selected";
            return;
        }

        var doc = Documents[0];
        MainLabeledPanel.Visibility = Visibility.Visible;
        NoEditorMessage.Visibility = Visibility.Collapsed;

        NameTextBox.Text = doc.Name;

        switch (doc)
        {
            case TextDocument td:
                ContentTextBox.Text = td.Content;
                return;
            case PdfDocument:
                ContentTextBox.Text = "PDF Document";
                break;
        }
    }

    private bool UpdateModelFromUI()
    {
        if (Documents.Count != 1)
        {
            return false;
        }

        var doc = Documents[0];

        var name = ProposedName;
        if (name is null)
        {
            MessageBox.Show("Name cannot be blank", "Missing Name");
            return false;
        }

        // A document without an owning collection yields null here, which is not true, so it skips
        // the uniqueness check.
        if (doc.OwningCollection?.IsNameInUse(name, doc) is true)
        {
            MessageBox.Show($"The name '{name}' is already in use.  Please choose another name.", "Name in use");
            return false;
        }

        // The name is written only after both checks pass, so a rejected save leaves the model
        // unchanged.
        doc.Name = name;

        switch (doc)
        {
            case TextDocument td:
                td.Content = ProposedContent;
                break;
            case PdfDocument:
                ContentTextBox.Text = "PDF Document";
                break;
        }

        return true;
    }

    private void This_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if (!IsDirty)
        {
            return;
        }

        if (e.NewFocus is not FrameworkElement visual)
        {
            return;
        }

        // Focus moving inside this panel, or to an element outside this window, triggers no
        // prompt.
        if (visual.IsDescendantOf(this) || !visual.IsDescendantOf(Window.GetWindow(this)))
        {
            return;
        }

        switch (Prompts.SaveChanges())
        {
            case Prompts.YesNoCancelResult.Yes:
                // Handling the preview event blocks the focus change, so a failed save keeps focus
                // in the editor.
                e.Handled = !UpdateModelFromUI();
                return;
            case Prompts.YesNoCancelResult.No:
                UpdateUIFromModel();
                return;
            default:
                e.Handled = true;
                return;
        }
    }

    #region ISupportsIsDirtyCheck

    /// <summary>
    /// Returns false when the name is blank or in use, or when not exactly one document is
    /// selected.
    /// </summary>
    public bool SaveChanges() => UpdateModelFromUI();

    public void DiscardChanges() => UpdateUIFromModel();

    #endregion
}
