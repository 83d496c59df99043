/*
 * Shows a modal dialog that asks for a name and a preset category set, then adds new categories to
 * a report. Create builds the control, wraps it in a DialogWindow that allows OK only while
 * IsValid holds, and on OK picks one of three branches from the library's report and library
 * formats. The constructor decides which inputs appear from the library's item type and template
 * type. The template combo box lists a please-select entry, then one entry per library category
 * carrying that category's subcategories, then a custom entry with an empty set.
 */
using TorraRa.Model;
using BriroZo.Core.Interfaces;
using BriroZo.Model;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorraRa.Wpf.Controls;

public partial class NewRootCategoryDialog : UserControl, ISupportsFocusFirst
{
    public static bool? Create(Window owner, Report report, JumpToDelegate jumpTo)
    {
        var window = new NewRootCategoryDialog(report);
        var dialog = new DialogWindow(window) { Title = window.Title, SizeToContent = SizeToContent.WidthAndHeight };
        dialog.OkButton.Content = window.OKButtonText;
        // Passed as a delegate, so IsValid is read whenever the dialog evaluates it rather than
        // once here.
        dialog.IsOkAllowed = () => window.IsValid;
        dialog.OkAction = dialogWindow =>
        {
            // Multi-item report with multi-template library: one new category is made from the
            // entered name, the chosen preset's subcategories and the narratives of the matching
            // library category.
            if ((window.Library.ReportFormat == ReportFormat.MultiItem) && (window.Library.LibraryFormat == LibraryFormat.MultiTemplate))
            {
                var extantNames = report.Categories.Select(c => c.Name);
                // With no name entered the fallback "Category" is used; MakeUnique is given the
                // names already in the report.
                var uniqueName = (window.ProposedItemName ?? "Category").MakeUnique(extantNames);

                var newCategory = new Category
                {
                    Name = uniqueName,
                    TemplateName = window.ProposedRealTemplateName,
                };
                // ProposedCategories is null when the selected entry is not a category proxy; the
                // custom entry gives an empty set, so no subcategories are added.
                var clonedCategories = window.ProposedCategories?.Clone();
                if (clonedCategories is not null)
                {
                    newCategory.Subcategories.AddMany(clonedCategories);
                }
                // Narratives are copied only when the selected entry's name matches a library
                // category, so the custom entry adds none.
                if (window.ProposedRealTemplateName is { } templateName
                    && window.Library.Categories.FirstOrDefault(c => c.Name == templateName) is { } templateCategory
                    && templateCategory.Narratives.Clone() is { } clonedNarratives)
                {
                    newCategory.Narratives.AddMany(clonedNarratives);
                }
                // Selection is reset before the category enters the report and before jumpTo is
                // called.
                newCategory.ResetSelection();
                report.Categories.Add(newCategory);
                jumpTo(newCategory);
            }
            else if ((window.Library.ReportFormat == ReportFormat.MultiItem) && (window.Library.LibraryFormat != LibraryFormat.MultiTemplate))
            {
                var extantNames = report.Categories.Select(c => c.Name);
                var uniqueName = (window.ProposedItemName ?? "Category").MakeUnique(extantNames);
                var newCategory = new Category
                {
                    Name = uniqueName,
                };

                newCategory.Subcategories.AddMany(window.Library.Categories.Clone());
                newCategory.ResetSelection();
                report.Categories.Add(newCategory);
                jumpTo(newCategory);
            }
            else if ((window.Library.ReportFormat != ReportFormat.MultiItem) && (window.Library.LibraryFormat == LibraryFormat.MultiTemplate))
            {
                // Clone the categories
                var newCategories = window.ProposedCategories?.Clone();
                if (newCategories is not null)
                {
                    var firstNewCat = newCategories.FirstOrDefault();

                    if (firstNewCat is not null)
                    {
                        newCategories.ForEach(category => category.ResetSelection());

                        report.Categories.AddMany(newCategories);
                        report.TemplateName = window.ProposedRealTemplateName;
                        jumpTo(firstNewCat);
                    }
                }
            }
            // Set on every path, including the fourth format combination where no branch runs, so
            // an accepted OK always returns true.
            dialogWindow.DialogResult = true;
        };

        // The owner stays dimmed only while ShowDialog blocks; the scope is disposed when the
        // dialog closes.
        using (new DimmingScope(owner))
        {
            return dialog.ShowDialog(owner);
        }
    }

    #region Instance

    private NewRootCategoryDialog(Report report)
    {
        // Checked before InitializeComponent, so a report without a library builds no controls.
        var library = report.Library ?? throw new ArgumentException("Report must have a library", nameof(report));

        InitializeComponent();
        Library = library;

        // With an item type the name box is labeled with it; without one the box is hidden and the
        // dialog becomes an initialize step.
        if (library.ReportItemType is {} reportItemType)
        {
            Title         = $"New {reportItemType}";
            OKButtonText  = "Create";
            LabeledItemPanel.SetLabel(NameTextBox, $"{reportItemType}:");
        }
        else
        {
            Title         = "Initialize Report";
            OKButtonText  = "Initialize";
            NameTextBox    .Visibility = Visibility.Collapsed;
        }

        if (library.LibraryTemplateType is {} libraryTemplateType)
        {
            LabeledItemPanel.SetLabel(SelectedTemplateTypeComboBox, $"{libraryTemplateType}:");
            SelectedTemplateTypeComboBox.ItemsSource = new CompositeCollection
            {
                DisplayProxy.PleaseSelect,
                new CollectionContainer
                {
                    Collection =
                        library.Categories
                               .Select
                               (
                                   c => new DisplayProxy<IEnumerable<Category>>(c.Subcategories, c.Name)
                               ),
                },
                new DisplayProxy<IEnumerable<Category>>
                    (Array.Empty<Category>(), $"Custom {libraryTemplateType} (No preset categories)"),
            };
            // Index 0 is the please-select entry.
            SelectedTemplateTypeComboBox.SelectedIndex = 0;
        }
        else
        {
            SelectedTemplateTypeComboBox.Visibility = Visibility.Collapsed;
        }

        this.FocusFirst(true);
    }

    private Library   Library    { get; }
    private String    Title      { get; }
    private String    OKButtonText { get; }

    private String?                  ProposedItemName     => NameTextBox.Text.TrimToNull();
    /// <summary>
    /// For a library entry this is the category's name; for the custom entry it is the "Custom …"
    /// text.
    /// </summary>
    private String?                  ProposedTemplateName => (SelectedTemplateTypeComboBox.SelectedItem as DisplayProxy<IEnumerable<Category>>)?.DisplayName;
    private IEnumerable<Category>? ProposedCategories   => (SelectedTemplateTypeComboBox.SelectedItem as DisplayProxy<IEnumerable<Category>>)?.Item;
    /// <summary>
    /// Null unless the display name matches a library category's name, which keeps the custom entry
    /// from being taken as a template.
    /// </summary>
    private String?                  ProposedRealTemplateName => ProposedTemplateName is {} proposedTemplateName
                                                                 && Library.Categories.Any(c => c.Name == proposedTemplateName)
                                                               ?     proposedTemplateName
                                                               :     null;

    // A field the constructor hid (no item type, or no template type) is not asked for.
    private Boolean IsValid
        => (NameTextBox.Visibility != Visibility.Visible || !String.IsNullOrWhiteSpace(ProposedItemName))
           && (SelectedTemplateTypeComboBox.Visibility != Visibility.Visible || ProposedCategories is not null);

    public void FocusFirst() => NameTextBox.Focus();

    #endregion
}
