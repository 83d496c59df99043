/*
 * Static entry points that open, rename, duplicate and create libraries and reports, with each
 * model-object overload passing its proxy (or the proxy's context) to a single implementation.
 * Opening touches the proxy and hands its context to ContextEditorWindow.Display, which reuses any
 * window already showing that context. Duplicating asks the shared context manager for the copy
 * and then opens it with isNew true. Rename, duplicate and library creation run inside a
 * DimmingScope and check names against those already used by the shared manager's proxies.
 */
using BriroZo.Wpf;
using BriroZo.Wpf.Scopes;
using System;
using System.Collections.Immutable;
using System.Linq;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Editors;
using TorraRa.Wpf.Pages;
using TorraRa.Wpf.Windows;
using System.IO;
using System.Windows;
using System.Windows.Media;
using LibraryContextManager = TorraRa.Model.ContextManager<TorraRa.Model.Library, TorraRa.Model.LibraryManager>;
using LibraryProxy = TorraRa.Model.ContextManager<TorraRa.Model.Library, TorraRa.Model.LibraryManager>.ContextProxy;
using ReportContextManager = TorraRa.Model.ContextManager<TorraRa.Model.Report, TorraRa.Model.ReportManager>;
using ReportProxy = TorraRa.Model.ContextManager<TorraRa.Model.Report, TorraRa.Model.ReportManager>.ContextProxy;

namespace TorraRa.Wpf
{
    public static class Globals
    {
        #region OpenLibrary

        public static void OpenLibrary(Library library, bool isNew)
            => OpenLibrary(library.Proxy, isNew);

        /// <summary>
        /// The proxy is touched before Display runs. This happens even when a window for this
        /// context already exists and is only brought to front, in which case the editor page built
        /// here is not shown.
        /// </summary>
        public static void OpenLibrary(LibraryProxy libraryProxy, bool isNew)
        {
            libraryProxy.TouchLastAccessed();

            var library = libraryProxy.Context;
            var editorPage = new LibraryEditorPage(library);
            // TryFindResource yields null when the key is missing, and the cast lets null through,
            // so Display then sets no accent. Otherwise the dark accent brush is stored under the
            // plain accent key of the new window.
            var accentBrush = (Brush)Application.Current.TryFindResource(BriroZo.Wpf.Resources.Brushes.AccentColorDarkBrushKey);
            var window = ContextEditorWindow.Display(libraryProxy.Context, isNew, accentBrush, editorPage);

        }

        #endregion
        #region RenameLibrary

        public static void RenameLibrary(Library library)
            => RenameLibrary(library.Proxy);

        public static void RenameLibrary(LibraryProxy libraryProxy)
        {
            using (new DimmingScope())
            {
                var usedNames = LibraryContextManager.Shared.Proxies.GetUsedNames(libraryProxy);
                // The prompt is shown again only after a failed move or save that the user chooses
                // to retry. A cancelled prompt, a success or a "no" all leave the loop, and the
                // DimmingScope ends with the block in every case.
                while (Prompts.GetName("Rename Library", "Enter the new name for the library:", out string newName, libraryProxy.Name, usedNames))
                {
                    // Only the file stem changes. The current extension and directory are kept, so
                    // entering Budget gives Budget plus the old extension in the same folder.
                    var newFileName = newName + libraryProxy.ContextFile.Extension;
                    var newFullPath = Path.Combine(libraryProxy.ContextFile.Directory.FullName, newFileName);

                    try
                    {
                        // The file is moved first, so a move that throws leaves the context name
                        // untouched. Only after a successful move is the name set and saved.
                        libraryProxy.ContextFile.MoveTo(newFullPath);
                        libraryProxy.Context.Name = newName;
                        LibraryContextManager.Shared.Save(libraryProxy.Context);
                        break;
                    }
                    catch (Exception e) when (e is IOException || e is ArgumentException)
                    {
                        if (!Prompts.YesNo("Rename Failed", "The rename failed. Would you like to try again?"))
                            break;
                    }
                }
            }
        }

        #endregion
        #region DuplicateLibrary

        public static void DuplicateLibrary(LibraryProxy sourceLibraryProxy)
            => DuplicateLibrary(sourceLibraryProxy.Context);

        public static void DuplicateLibrary(Library sourceLibrary)
        {
            using (new DimmingScope())
            {
                var usedNames = LibraryContextManager.Shared.Proxies.GetUsedNames();

                // The proposal is the source name run through MakeUnique with numbering from one.
                // The prompt still checks the final choice against usedNames.
                var proposedName = sourceLibrary.Name.MakeUnique(usedNames, startNumberingAt: StringExtensions.StartNumberingAt.One);
                if (Prompts.GetName("Duplicate Library", "Enter the name for the new library:", out string newLibraryName, proposedName, usedNames))
                {
                    // The copy opens with isNew true. Display gives a new Report extra handling,
                    // but not a Library.
                    var library = LibraryContextManager.Shared.Duplicate(sourceLibrary, newLibraryName);
                    OpenLibrary(library, isNew: true);
                }
            }
        }

        #endregion
        #region CreateLibrary

        public static void CreateLibrary(string proposedLibraryName = null, string proposedNotes = null)
            => CreateLibrary_Worker(proposedLibraryName, null, proposedNotes);

        /// <summary>
        /// Without an explicit name, the source library's name is proposed. The report overload has
        /// no such fallback and leaves the default to the worker.
        /// </summary>
        public static void CreateLibrary(LibraryProxy sourceLibraryProxy, string proposedLibraryName = null, string proposedNotes = null)
        {
            CreateLibrary_Worker(
                proposedLibraryName ?? sourceLibraryProxy.Name,
                () => sourceLibraryProxy.Context,
                proposedNotes
               );
        }

        public static void CreateLibrary(ReportProxy sourceReportProxy, string proposedLibraryName = null, string proposedNotes = null)
        {
            CreateLibrary_Worker(
                proposedLibraryName,
                () => sourceReportProxy.Context,
                proposedNotes
                );
        }

        private static void CreateLibrary_Worker(string proposedLibraryName, Func<Context> getSourceContext, string notes)
        {
            using (new DimmingScope())
            {
                var usedNames = LibraryContextManager.Shared.Proxies.GetUsedNames();
                // A null name, or one that TrimToNull reduces to null, becomes "New Library".
                // MakeUnique then numbers it from one against the existing library names.
                proposedLibraryName = (proposedLibraryName.TrimToNull() ?? "New Library")
                    .MakeUnique(usedNames, startNumberingAt: StringExtensions.StartNumberingAt.One);

                // The editor is owned by the application's main window and receives the proposed
                // name and notes.
                LibraryInfoEditor.Create(
                    Application.Current.MainWindow,
                    proposedLibraryName,
                    notes
                    );
            }
        }

        #endregion
        #region OpenReport

        public static void OpenReport(Report report, bool isNew)
            => OpenReport(report.Proxy, isNew);

        public static void OpenReport(ReportProxy reportProxy, bool isNew)
        {
            reportProxy.TouchLastAccessed();

            var report = reportProxy.Context;
            var editorPage = new ReportEditorPage(report);
            // No accent brush is passed, so the report window keeps its normal accent. For a new
            // report, Display also shows the general info editor first.
            var reportEditor = ContextEditorWindow.Display(reportProxy.Context, isNew, editorPage);
        }

        #endregion
        #region RenameReport

        public static void RenameReport(Report report)
            => RenameReport(report.Proxy);

        /// <summary>
        /// This uses the same move-then-rename retry loop as RenameLibrary, checked against the
        /// report manager's names.
        /// </summary>
        public static void RenameReport(ReportProxy reportProxy)
        {
            using (new DimmingScope())
            {
                var usedNames = ReportContextManager.Shared.Proxies.GetUsedNames(reportProxy);
                while (Prompts.GetName("Rename Report", "Enter the new name for the report:", out string newName, reportProxy.Name, usedNames))
                {
                    var newFileName = newName + reportProxy.ContextFile.Extension;
                    var newFullPath = Path.Combine(reportProxy.ContextFile.Directory.FullName, newFileName);

                    try
                    {
                        reportProxy.ContextFile.MoveTo(newFullPath);
                        reportProxy.Context.Name = newName;
                        ReportContextManager.Shared.Save(reportProxy.Context);
                        break;
                    }
                    catch (Exception e) when (e is IOException || e is ArgumentException)
                    {
                        if (!Prompts.YesNo("Rename Failed", "The rename failed. Would you like to try again?"))
                            break;
                    }
                }
            }
        }

        #endregion
        #region DuplicateReport

        public static void DuplicateReport(ReportProxy sourceReportProxy)
            => DuplicateReport(sourceReportProxy.Context);

        public static void DuplicateReport(Report sourceReport)
        {
            using (new DimmingScope())
            {
                var usedNames = ReportContextManager.Shared.Proxies.GetUsedNames();
                var proposedName = sourceReport.Name.MakeUnique(usedNames, startNumberingAt: StringExtensions.StartNumberingAt.One);

                if (Prompts.GetName("Duplicate Report", "Enter the name for the new report:", out string newReportName, proposedName, usedNames))
                {
                    var report = ReportContextManager.Shared.Duplicate(sourceReport, newReportName);
                    OpenReport(report, isNew: true);
                }
            }
        }

        #endregion
        #region CreateReport

        public static void CreateReport(Window owner, Library library, string proposedName = null, string proposedNotes = null)
            => CreateReport(owner, library.Proxy, proposedName, proposedNotes);

        public static void CreateReport(Window owner, LibraryProxy proposedLibraryProxy = null, string proposedName = null, string proposedNotes = null)
        {
            // Unlike the other creators, this runs without a DimmingScope and takes its used names
            // lazily from every report proxy.
            var usedNames = ReportContextManager.Shared.Proxies.Select(p => p.Name);
            // Only a null proposal becomes "New Report". In either case MakeUnique numbers from
            // one against the report names.
            var newName = (proposedName ?? "New Report").MakeUnique(usedNames, startNumberingAt: StringExtensions.StartNumberingAt.One);

            // OrderBy sorts ascending and LastOrDefault takes the end, so the proxy with the
            // latest LastAccessed is chosen. With no libraries at all, this is null.
            var libraryProxy = proposedLibraryProxy ?? LibraryContextManager.Shared.Proxies.OrderBy(cp => cp.LastAccessed).LastOrDefault();
            // Both placeholders read argument 0, so the current culture's short date and short
            // time come from the same DateTime.Now value.
            var notes = proposedNotes ?? string.Format("Report created on {0:d} at {0:t}", DateTime.Now);
            CreateReportControl.ShowAsDialog(owner, newName, libraryProxy, notes);
        }

        #endregion
    }
}
