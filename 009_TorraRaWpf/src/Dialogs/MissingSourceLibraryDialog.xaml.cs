/*
 * Tells the user that a report's source library is missing and offers to link one of the libraries
 * currently loaded. If no libraries are loaded, Show only displays a message and returns null.
 * Otherwise the list starts with a placeholder row for the missing library, followed by the loaded
 * libraries sorted by name. Link is enabled only while a real library is selected, and
 * double-clicking a row acts like Link through the _link callback that Show installs. Show returns
 * the chosen Library, or null when the user picks Ignore or closes the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using TorraRa.Model;

namespace TorraRa.Wpf.Dialogs {
    public partial class MissingSourceLibraryDialog : UserControl, ISupportsFocusFirst {
        public const string Title = "Source Library Missing";

        public const string ExplanationText =
            "The source library this report was based on was not found. It may have been renamed or removed.";

        public const string NoteText =
            "Note: You can safely ignore this warning and continue working on this report without issue.  "
            + "However, certain features that rely on the source library, such as adding new items from a "
            + "template, won't fully work until the original library is restored or a different library "
            + "is linked.";

        /// <summary>
        /// The placeholder row is the only one with IsMissing set, and its Library is null, so
        /// selecting it leaves SelectedLibrary null.
        /// </summary>
        public sealed record LibraryChoice(string DisplayName, Library? Library, bool IsMissing);

        /// <summary>
        /// Assigned in Show because it needs the DialogWindow, which is built after the constructor
        /// runs; until then a double-click does nothing because of the null-conditional call.
        /// </summary>
        private Action? _link;

        public static Library? Show(Window? owner, Report report) {
            if (LibraryManager.Shared.Proxies.Count == 0) {
                Prompts.Message(Title, ExplanationText + "\n\n" + NoteText);
                return null;
            }

            var dialog = new MissingSourceLibraryDialog(report);

            var dialogWindow = new DialogWindow(dialog) {
                Title = Title,
                OkButtonContent = "Link",
                CancelButtonContent = "Ignore",
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,

                IsOkAllowed = () => dialog.SelectedLibrary is not null,
                OkAction = dw => dw.DialogResult = true,
            };

            // Mirrors IsOkAllowed, so double-clicking the placeholder row does not close the
            // dialog.
            dialog._link = () => {
                if (dialog.SelectedLibrary is not null) {
                    dialogWindow.DialogResult = true;
                }
            };

            // The scope stays alive until ShowDialog returns and Show exits, covering the owner
            // for the whole modal session.
            using var _ = new DimmingScope(owner);
            return dialogWindow.ShowDialog(owner) == true ? dialog.SelectedLibrary : null;
        }

        private MissingSourceLibraryDialog(Report report) {
            InitializeComponent();

            var choices = new[] {
                    new LibraryChoice($"{report.LibraryName} (missing)", null, true)
                }
                .Concat(LibraryManager.Shared.Proxies.Select(proxy => proxy.Context)
                    .OrderBy(library => library.Name)
                    .Select(library => new LibraryChoice(library.Name, library, false)))
                .ToList();

            LibraryListBox.ItemsSource = choices;

            // Index 0 is the placeholder, so the dialog opens with Link disabled until a real
            // library is chosen.
            LibraryListBox.SelectedIndex = 0;

            LibraryListBox.Loaded += (_, _) => {
                // If the first row's container has not been generated yet, the height is left as
                // it is.
                if (LibraryListBox.ItemContainerGenerator.ContainerFromIndex(0) is not ListBoxItem firstItem) {
                    return;
                }

                var itemHeight = firstItem.ActualHeight;
                var chrome = LibraryListBox.Padding.Top + LibraryListBox.Padding.Bottom +
                             LibraryListBox.BorderThickness.Top + LibraryListBox.BorderThickness.Bottom;
                // Shows between three and six rows: with 10 choices, a row height of 20 and chrome
                // of 4, the height is 6 * 20 + 4 = 124 and the remaining rows scroll; with 2
                // choices, three rows of space are still reserved.
                var visibleCount = Math.Clamp(choices.Count, 3, 6);

                LibraryListBox.Height = visibleCount * itemHeight + chrome;
            };

            this.FocusFirst(post: true);
        }

        /// <summary>
        /// A selected placeholder row or no selection both give null, and that null is what
        /// disables Link.
        /// </summary>
        private Library? SelectedLibrary => LibraryListBox.SelectedItem is LibraryChoice choice ? choice.Library : null;

        private void LibraryListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e) => _link?.Invoke();

        public void FocusFirst() => LibraryListBox.Focus();
    }
}
