/*
 * Tab that edits a category's name and information text. Ctrl+S saves, Escape reverts after
 * confirmation, and an expanded text editor is available for the information. Edits stay in the
 * text boxes until UpdateModelFromUI validates them and writes them to the model. That happens on
 * the save command, through the editor's SaveChanges, or when focus leaves for another part of the
 * same window. Model changes flow back through PropertyChanged and UpdateUIFromModel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorraRa.Model;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;

namespace TorraRa.Wpf.TabbedEditors.Tabs
{
    public partial class CategoryTab : BriroZo.Core.Interfaces.ISupportsFocusFirst, BriroZo.Core.Interfaces.ISupportsIsDirtyCheck
    {
        public Category Category { get; }
        
        private void InitializeCommands()
        {
            InputBindings.Add(Commands.SaveChanges,   Key.S, ModifierKeys.Control);
            InputBindings.Add(Commands.CancelChanges, Key.Escape);

            CommandBindings
               .Add(Commands.SaveChanges,      SaveChanges_Executed)
               .Add(Commands.CancelChanges,    CancelChanges_Executed)
               .Add(BriroZo.Wpf.Commands.CommonCommands.ExpandEditor, ExpandEditor_Executed);
        }
        
        private void SaveChanges_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            UpdateModelFromUI();
        }

        private void CancelChanges_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // When nothing has changed there is nothing to discard, so no prompt is shown.
            if (!IsDirty) return;
            
            bool result = BriroZo.Wpf.Prompts.YesNo("Discard Changes", "Are you sure you want to discard your changes?");
            if (result) UpdateUIFromModel();
        }

        private void ExpandEditor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Window? window  = Window.GetWindow(this);
            // Works only inside a ContextEditorWindow. The current modal content is kept and
            // restored when the expanded editor returns its trimmed text.
            if (window is not ContextEditorWindow mainWindow) return;
                
            object? priorModalContent = mainWindow.ModalContent;
            mainWindow.ModalContent = new ExpandedTextEditor("Category Information:", InformationTextBox.Text.Trim(), text =>
            {
                InformationTextBox.Text = text.Trim();
                mainWindow.ModalContent = priorModalContent;
                InformationTextBox.Focus();
            });
        }

        public CategoryTab(Category category)
        {
            Category = category;
            Category.PropertyChanged += Category_PropertyChanged;
            // InitializeComponent must come before UpdateUIFromModel, which writes to the named
            // controls it creates.
            InitializeComponent();
            InitializeCommands();
            UpdateUIFromModel();
        }

        private void Category_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A model change to either property overwrites that text box and drops any unsaved
            // edit in it.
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

        public void FocusFirst() => NameTextBox.Focus();

        private void TabItem_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Autosaves only when the tab is dirty and focus moves to an element of the same
            // window outside this tab. Focus leaving the window, or going to something that is not
            // a FrameworkElement, saves nothing.
            if (!IsDirty || Window.GetWindow(this) is not { } window) return;
        
            if (e.NewFocus is not FrameworkElement newFocus) return;
            bool isBeingReplaced = !newFocus.IsDescendantOf(this) && newFocus.IsDescendantOf(window);
            if (!isBeingReplaced) return;
        
            bool saved = UpdateModelFromUI();
            // Marking the preview event handled when saving fails keeps focus in the tab, so the
            // user can correct or revert the edit.
            e.Handled = !saved;
        }


        private string? ProposedName => NameTextBox.Text.TrimToNull();
        private string? ProposedInformation => InformationTextBox.Text.TrimToNull();


        /// <summary>
        /// Compares the TrimToNull forms of the text boxes with the model; a blank name appears
        /// here as null.
        /// </summary>
        public bool IsDirty =>
            ProposedName       != Category.Name ||
            ProposedInformation != Category.Information;
        
        bool  BriroZo.Core.Interfaces.ISupportsIsDirtyCheck.SaveChanges()     => UpdateModelFromUI();
        void  BriroZo.Core.Interfaces.ISupportsIsDirtyCheck.DiscardChanges()  => UpdateUIFromModel();

        private void UpdateUIFromModel()
        {
            Header               = Category.DisplayTypeName;
            NameTextBox.Text     = Category.Name;
            TemplateNameTextBlock.Text = Category.TemplateName;
            // Falls back to "Template" when the category has no library or the library gives no
            // type, which yields the label "Template:".
            string label = Category.Library?.LibraryTemplateType ?? "Template";
            BriroZo.Wpf.Controls.LabeledItemPanel.SetLabel(TemplateNameTextBlock, label + ":");
            InformationTextBox.Text    = Category.Information;
        }
        
        private bool UpdateModelFromUI()
        {
            // A blank name fails whether or not the user chooses to revert, so the caller sees
            // false either way.
            if (ProposedName == null)
            {
                bool result = BriroZo.Wpf.Prompts.YesNo($"{Category.DisplayTypeName} Name Cannot Be Blank", "Would you like to revert to the previous value?");
                if (result) NameTextBox.Text = Category.Name;
                return false;
            }
            
            // The comparison ignores case and skips this category. With a sibling named "Weapons",
            // proposing "weapons" is refused. With no siblings list, the check is skipped.
            Category? nameIsInUse = Category.Siblings?.Where(category => category != Category)
                                                      .FirstOrDefault(category => string.Equals(category.Name, ProposedName, StringComparison.OrdinalIgnoreCase));
            
            if (nameIsInUse != null)
            {
                bool result = BriroZo.Wpf.Prompts.YesNo($"{Category.DisplayTypeName} Name Already In Use", "Would you like to revert to the previous value?");
                if (result) NameTextBox.Text = Category.Name;
                return false;
            }

            Category.Name        = ProposedName;
            Category.Information = ProposedInformation;

            // Reloads the text boxes from the model, then announces the save globally.
            UpdateUIFromModel();
            GlobalEvents.ItemSaved(this, Category);
            return true;
        }
    }
}
