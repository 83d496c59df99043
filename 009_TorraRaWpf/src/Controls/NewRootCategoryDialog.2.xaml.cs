/*
 * A dialog that sets up a report's root categories from its library, either as a named new item or
 * as a one-time report initialization. Create builds the control, wraps it in a DialogWindow whose
 * OK button stays enabled only while IsValid holds, and opens it modally. The OK action builds
 * categories based on two things: whether the report format is OneOfEach and whether the library
 * format is Categories. It then adds them to the report and passes the category to show to jumpTo.
 * The constructor takes its labels and visible fields from the library, and the Proposed
 * properties read the user's choices straight from the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BriroZo.Core.Interfaces;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;

using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

public partial class NewRootCategoryDialog : UserControl, ISupportsFocusFirst
{
    public static bool? Create(Window owner, Report report, JumpToDelegate jumpTo)
    {
        var dialog = new NewRootCategoryDialog(report);
        var dialogWindow = new DialogWindow(dialog) { Title = dialog.Title, SizeToContent = SizeToContent.WidthAndHeight };
        dialogWindow.OkButton.Content = dialog.OKButtonText;
        dialogWindow.IsOkAllowed = () => dialog.IsValid;
        dialogWindow.OkAction = (DialogWindow dialogWindow) =>
        {
            // The switch has no branch for (false, false), so that combination adds nothing but
            // still closes the dialog with true.
            var oneOfEachExists = dialog.Library.ReportFormat == ReportFormat.OneOfEach;
            var categories = dialog.Library.LibraryFormat == LibraryFormat.Categories;
            // Blank name text becomes null through TrimToNull, so the hidden name box in
            // initialize mode yields "Category".
            var proposedDefaultItemName = dialog.ProposedItemName ?? "Category";
            switch ((oneOfEachExists, categories))
            {
                case (true, true):
                    {
                        // The name is made unique against the report's existing categories only.
                        var categoryName = proposedDefaultItemName.MakeUnique(report.Categories.Select(c => c.Name), startNumberingAt: StringExtensions.StartNumberingAt.One);
                        var myCategory = new Category { Name = categoryName, TemplateName = dialog.ProposedRealTemplateName };
                        if (dialog.ProposedCategories?.Clone() is { } subcategories)
                            myCategory.Subcategories.AddMany(subcategories);
                        if (dialog.ProposedRealTemplateName is string templateName)
                        {
                            // Narratives are copied from the first library category whose name
                            // matches the chosen template; if no template is chosen, none are
                            // copied.
                            var templateCategory = dialog.Library.Categories.FirstOrDefault(c => c.Name == templateName);
                            if (templateCategory is not null)
                            {
                                var narratives = templateCategory.Narratives.Clone();
                                if (narratives is not null)
                                    myCategory.Narratives.AddMany(narratives);
                            }
                        }
                        myCategory.ResetSelection();
                        report.Categories.Add(myCategory);
                        jumpTo(myCategory);
                        break;
                    }
                case (true, false):
                    {
                        var categoryName = proposedDefaultItemName.MakeUnique(report.Categories.Select(c => c.Name), startNumberingAt: StringExtensions.StartNumberingAt.One);
                        var singleCategory = new Category { Name = categoryName };
                        // Here every library category becomes a cloned subcategory of one new
                        // category.
                        singleCategory.Subcategories.AddMany(dialog.Library.Categories.Clone());
                        singleCategory.ResetSelection();
                        report.Categories.Add(singleCategory);
                        jumpTo(singleCategory);
                        break;
                    }
                case (false, true):
                    {
                        var proposedCategories = dialog.ProposedCategories?.Clone();
                        // An empty preset list, such as the Custom entry's, adds nothing and does
                        // not change the template name.
                        if (proposedCategories?.FirstOrDefault() is { } firstCategory)
                        {
                            proposedCategories.ForEach(category => category.ResetSelection());
                            report.Categories.AddMany(proposedCategories);
                            report.TemplateName = dialog.ProposedRealTemplateName;
                            jumpTo(firstCategory);
                        }
                        break;
                    }
            }
            dialogWindow.DialogResult = true;
        };
        // The scope is disposed when ShowDialog returns or throws.
        using (new DimmingScope(owner))
        {
            return dialogWindow.ShowDialog(owner);
        }
    }

    private NewRootCategoryDialog(Report report)
    {
        // Checked before InitializeComponent, so a report without a library fails before any UI is
        // built.
        var library = report.Library ?? throw new ArgumentException("Report must have a library", nameof(report));
        this.InitializeComponent();
        Library = library;
        // With no item type, the dialog only initializes the report, so the name field is hidden
        // and IsValid skips its name check.
        if (library.ReportItemType is string reportItemType)
        {
            Title = "New " + reportItemType;
            OKButtonText = "Create";
        }
        else
        {
            Title = "Initialize Report";
            OKButtonText = "Initialize";
            NameTextBox.Visibility = Visibility.Collapsed;
        }
        if (library.LibraryTemplateType is string templateType)
        {
            LabeledItemPanel.SetLabel(SelectedTemplateTypeComboBox, templateType + ":");
            // Index 0 is the placeholder; each library category appears with its subcategories as
            // its preset and its name as its label; the last entry carries an empty preset.
            SelectedTemplateTypeComboBox.ItemsSource = new CompositeCollection
            {
                DisplayProxy.PleaseSelect,
                new CollectionContainer { Collection = library.Categories.Select(c => new DisplayProxy<IEnumerable<Category>>(c.Subcategories, c.Name)) },
                new DisplayProxy<IEnumerable<Category>>([], $"Custom {templateType} (No preset categories)"),
            };
            SelectedTemplateTypeComboBox.SelectedIndex = 0;
        }
        else
        {
            SelectedTemplateTypeComboBox.Visibility = Visibility.Collapsed;
        }
        this.FocusFirst(includeSelf: true);
    }

    private Library Library { get; }

    private string Title { get; }

    private string OKButtonText { get; }

    private string? ProposedItemName => NameTextBox.Text.TrimToNull();

    /// <summary>
    /// This is the label of the chosen entry, which for the Custom entry is not a category name.
    /// </summary>
    private string? ProposedTemplateName => (SelectedTemplateTypeComboBox.SelectedItem as DisplayProxy<IEnumerable<Category>>)?.DisplayName;

    private IEnumerable<Category>? ProposedCategories => (SelectedTemplateTypeComboBox.SelectedItem as DisplayProxy<IEnumerable<Category>>)?.Item;

    private string? ProposedRealTemplateName
    {
        get
        {
            // Only labels that match a library category count as templates, so the placeholder and
            // the Custom entry both give null.
            if (ProposedTemplateName is string templateName && Library.Categories.Any(c => c.Name == templateName))
                return templateName;
            else
                return null;
        }
    }

    /// <summary>
    /// OK needs a non-blank name and a selected preset entry when those controls are shown; the
    /// placeholder has no category list and so fails the check.
    /// </summary>
    private bool IsValid
    {
        get
        {
            if (Library.ReportItemType is not null && string.IsNullOrWhiteSpace(ProposedItemName)) return false;
            if (Library.LibraryTemplateType is not null && ProposedCategories is not { }) return false;
            return true;
        }
    }

    public void FocusFirst() => NameTextBox.Focus();
}
