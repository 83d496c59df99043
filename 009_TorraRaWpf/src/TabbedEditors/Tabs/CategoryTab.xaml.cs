/*
 * Tab that edits a Category's name and information text. Model values are copied into the
 * controls, and edits stay in the controls until a save validates them and writes them back. A
 * save happens on Ctrl+S, through ISupportsIsDirtyCheck, or when focus leaves the tab for another
 * element in the same window. Escape discards edits after confirmation. Model property changes
 * from elsewhere overwrite the matching text box directly.
 */
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TorraRa.Wpf.TabbedEditors.Tabs;


public partial class CategoryTab : CustomTabItemBase, ISupportsFocusFirst, ISupportsIsDirtyCheck
{
    public CategoryTab(Category category)
    {
        Category = category;
        // Subscribed before InitializeComponent, so a change raised during construction would
        // reach text boxes that do not yet exist.
        Category.PropertyChanged += Category_PropertyChanged;

        InitializeComponent();
        InitializeCommands();

        UpdateUIFromModel();
    }


    private void Category_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(Category.Name):
                NameTextBox.Text = Category.Name;
                break;

            case nameof(Category.Information):
                InformationTextBox.Text = Category.Information;
                break;
        }
    }


    public Category Category { get; }


    public void FocusFirst() => NameTextBox.Focus();


    #region Commands...


    private void InitializeCommands()
    {
        InputBindings
            .Add(Commands.SaveChanges, Key.S, ModifierKeys.Control)
            .Add(Commands.CancelChanges, Key.Escape)
            ;

        CommandBindings
            .Add(Commands.SaveChanges, SaveChanges_Executed)
            .Add(Commands.CancelChanges, CancelChanges_Executed)
            .Add(CommonCommands.ExpandEditor, ExpandEditor_Executed)
            ;
    }


    private void SaveChanges_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        UpdateModelFromUI();
    }


    private void CancelChanges_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        // Nothing changed...?
        if (!IsDirty)
            return;

        if (Prompts.YesNo("Discard Changes", "Are you sure you want to discard your changes?"))
            UpdateUIFromModel();
    }


    private void ExpandEditor_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (Window.GetWindow(this) is not ContextEditorWindow mainWindow)
            return;

        var priorModalContent = mainWindow.ModalContent;

        // The expanded editor takes over the window's modal content. Its callback restores the
        // prior content and copies the trimmed text into the box, which leaves the model unchanged
        // until a save.
        mainWindow.ModalContent = new ExpandedTextEditor("Category Information:", InformationTextBox.Text.Trim(), (text) =>
        {
            InformationTextBox.Text = text.Trim();
            mainWindow.ModalContent = priorModalContent;

            InformationTextBox.Focus();
        });
    }


    #endregion


    #region Editor Events...


    private void TabItem_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        // Only a dirty tab tries to save when focus leaves it.
        if (!IsDirty || Window.GetWindow(this) is not Window window)
            return;

        if (e.NewFocus is not FrameworkElement focusedElement)
            return;

        // Proceeds only when the new focus is outside this tab but still inside the same window.
        // Focus moving within the tab or to another window skips the save.
        if (!(!focusedElement.IsDescendantOf(this) && focusedElement.IsDescendantOf(window)))
            return;

        var result = UpdateModelFromUI();

        // When the save fails, handling the preview event keeps focus in the tab so the user must
        // correct or revert.
        e.Handled = !result;
    }


    #region Editor State Properties / ISupportsIsDirtyCheck Implementation...

    private string? ProposedName => NameTextBox.Text.TrimToNull();
    private string? ProposedInformation => InformationTextBox.Text.TrimToNull();


    /// <summary>
    /// Both sides are compared after trimming. For example, a name box holding "  Foo " is not
    /// dirty against a name of "Foo".
    /// </summary>
    public bool IsDirty => ProposedName != Category.Name
                        || ProposedInformation != Category.Information;


    bool ISupportsIsDirtyCheck.SaveChanges() => UpdateModelFromUI();
    void ISupportsIsDirtyCheck.DiscardChanges() => UpdateUIFromModel();


    #endregion


    private void UpdateUIFromModel()
    {
        Header = Category.DisplayTypeName;

        NameTextBox.Text = Category.Name;

        TemplateNameTextBlock.Text = Category.TemplateName;
        var templateTypeName = Category.Library?.LibraryTemplateType ?? "Template";
        // The label comes from the library's template type, or "Template" when the category has no
        // library.
        LabeledItemPanel.SetLabel(TemplateNameTextBlock, $"{templateTypeName}:");

        InformationTextBox.Text = Category.Information;
    }


    private bool UpdateModelFromUI()
    {
        if (ProposedName is null)
        {
            // The method returns false even when the user chooses to revert, so focus stays and
            // the caller sees a failed save.
            if (Prompts.YesNo($"{Category.DisplayTypeName} Name Cannot Be Blank", "Would you like to revert to the previous value?"))
                NameTextBox.Text = Category.Name;

            return false;
        }

        // If that name is in use by one of our siblings...
        if (Category.Siblings?.Where(category => category != Category).FirstOrDefault(category => string.Equals(category.Name, ProposedName, StringComparison.OrdinalIgnoreCase)) is not null)
        {
            if (Prompts.YesNo($"{Category.DisplayTypeName} Name Already In Use", "Would you like to revert to the previous value?"))
                NameTextBox.Text = Category.Name;

            return false;
        }

        Category.Name = ProposedName;
        Category.Information = ProposedInformation;

        // Refreshes the header and boxes from the stored values before announcing the save.
        UpdateUIFromModel();
        GlobalEvents.ItemSaved(this, Category);

        return true;
    }


    #endregion
}
