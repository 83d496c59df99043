/*
 * Lets the user name a new report, pick a library for it and add notes, then creates the report
 * and opens it. ShowAsDialog puts the proposed values into a new control and hosts it in a
 * DialogWindow whose OK button is enabled only while IsValid holds. On OK it calls CreateReport. A
 * null result leaves the dialog open so the user can pick another name, while a report closes the
 * dialog and is opened.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using TorraRa.Model;
using TorraRa.Wpf.Views.LibraryProxies;

namespace TorraRa.Wpf.Controls;

public partial class CreateReportControl
{
    public CreateReportControl()
    {
        InitializeComponent();

        // A sort index of 0 lists libraries by name, and any other value lists them by last
        // access.
        LibraryComboBox.ItemsSource =
            Settings.Current.SortIndexes.AvailableLibraries == 0
                ? new ByName()
                : new ByLastAccessed();

        // Starts with no library picked, so IsValid stays false until the user or ShowAsDialog
        // chooses one.
        LibraryComboBox.ClearSelection();
    }

    public string?   ProposedName
    {
        // Whitespace-only text reads as null, so a name of "  " counts as no name and fails
        // IsValid.
        get => NameTextBox.Text.TrimToNull();

        set => NameTextBox.Text = value?.TrimToNull();
    }

    public ContextManager<Library, LibraryManager>.ContextProxy? ProposedLibraryProxy
    {
        get => LibraryComboBox.SelectedItem as ContextManager<Library, LibraryManager>.ContextProxy;

        set => LibraryComboBox.SelectedItem = value;
    }

    public string? ProposedNotes
    {
        get => NotesTextBox.Text.TrimToNull();
        set => NotesTextBox.Text = value?.TrimToNull();
    }

    public bool IsValid => ProposedName    != null &&
                           ProposedLibraryProxy != null;

    public static bool? ShowAsDialog(Window owner, string? proposedName, ContextManager<Library, LibraryManager>.ContextProxy? proposedLibraryProxy, string? proposedNotes)
    {
        var control = new CreateReportControl
        {
            ProposedName         = proposedName,
            ProposedLibraryProxy = proposedLibraryProxy,
            ProposedNotes        = proposedNotes
        };

        var dialog = new DialogWindow(control)
        {
            Title      = "Create Report",
            IsOkAllowed = () => control.IsValid,
            OkAction    = dialogWindow =>
            {
                // A null report means the name was taken and the user has been told; returning
                // without setting DialogResult keeps the dialog open.
                if (control.CreateReport() is not { } report)
                {
                    return;
                }

                dialogWindow.DialogResult = true;
                Globals.OpenReport(report, true);
            }
        };
        dialog.OkButton.Content = "Create";

        // The using block ends the DimmingScope when ShowDialog returns or throws.
        using (new DimmingScope(owner))
        {
            return dialog.ShowDialog(owner);
        }
    }

    public Report? CreateReport()
    {
        if (!IsValid)
        {
            throw new InvalidOperationException(nameof(IsValid) + " is false");
        }

        // Names are compared ignoring case, so "Budget" is rejected when "budget" already exists.
        var existingReportNames = ReportManager.Shared.Proxies.Select(proxy => proxy.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);

        // ReSharper disable once PossibleNullReferenceException
        if (existingReportNames.Contains(ProposedName))
        {
            Prompts.Message("Report Name Exists", "There is already a report with the same name.");
            return null;
        }

        var library = ProposedLibraryProxy!.Context;

        return ReportManager.Shared.CreateReport(ProposedName, library, ProposedNotes);
    }
}
