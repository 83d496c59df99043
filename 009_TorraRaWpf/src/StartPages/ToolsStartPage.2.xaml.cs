/*
 * Builds the tools start page as a list of StartListItem entries, each with an icon, title,
 * description and the action run when it is chosen. One entry is added for each library importer,
 * and choosing it starts that importer with the page's window as owner and opens the resulting
 * library. In TomAndJerry mode, test entries follow for a forced crash, a plugin launch and the
 * console utilities. Both AddTool overloads add straight to ToolsList, so entries appear in the
 * order they are added.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BriroZo.Wpf;
using BriroZo.Wpf.VectorMasks;
using TorraRa.Importers;
using TorraRa.Plugins;
using TorraRa.Plugins.TextGenerator;
using TorraRa.Plugins.TextGenerator.Result;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.StartPages
{
    /// <summary>
    /// Tools start page class
    /// </summary>
    public partial class ToolsStartPage
    {

        /// <summary>
        /// Creates the tools start page
        /// </summary>
        public ToolsStartPage()
        {
            InitializeComponent();
            LoadImporters();

            // The crash, plugin and console tools are added only when
            // BriroZo.Core.Globals.TomAndJerryMode is set, and they appear in the order they are
            // added here.
            if (BriroZo.Core.Globals.TomAndJerryMode)
            {
                AddCrashTest();
                PluginsTest();
                AddConsoleUtil();
            }
        }

        #region Methods

        #region Private

        /// <summary>
        /// The overload without a geometry uses the generic Tools icon.
        /// </summary>
        private StartListItem AddTool(string name, string description, Action action)
        {
            return AddTool(Tools.Geometry, name, description, action);
        }

        private StartListItem AddTool(Geometry iconGeometry, string name, string description, Action action)
        {
            var item = new StartListItem { IconGeometry = iconGeometry, Title = name, Description = description, Action = action };
            // Adds the item to the list and also returns it, so callers can change it further, as
            // AddCrashTest does with IsEnabled.
            ToolsList.Items.Add(item);
            return item;
        }

        private void LoadImporters()
        {
            // Each importer's closure captures its own loop variable, so each entry starts the
            // importer it was created for.
            foreach (var importer in ImportersManager.Default.AllLibraryImporters)
            {
                AddTool(importer.Name, importer.Description, () =>
                {
                    // The owner window is looked up when the action runs, not when the entry is
                    // built.
                    var owner = Window.GetWindow(this);
                    importer.Start(owner, library => Globals.OpenLibrary(library, true));
                });
            }
        }

        private void AddConsoleUtil()
        {
            AddTool("TorraRa Console Utilities", "Console utilities for working with TorraRa data", () =>
            {
                // The console executable is expected in the application's own executable folder.
                var sourcePath = BriroZo.Core.ApplicationInfo.ExecutableFolder.GetFile("TorraRa.CLI.exe").FullName;
                var startInfo = new ProcessStartInfo { FileName = sourcePath };
                if (BriroZo.Core.Globals.TomAndJerryMode || TorraRa.Core.Globals.FireMode)
                {
                    startInfo.Arguments = "/TomAndJerry";
                }
                else if (TorraRa.Core.Globals.FireMode)
                {
                    startInfo.Arguments = "/Fire";
                }
                // Disposing the Process object only frees this handle; the started console process
                // keeps running.
                using var proc = new Process { StartInfo = startInfo };
                proc.Start();
            });
        }

        private void AddCrashTest()
        {
            // The action throws on purpose so that the application's exception handling can be
            // tested.
            var item = AddTool(Arrow.Limit.Down.Geometry, "Crash And Burn", "Purposefully crash the application to test exceptions.", () =>
            {
                throw new Exception("ARGH! I got farfed!!!");
            });
            // Disabled while a debugger is attached, so the exception is not raised inside a
            // debugging session.
            item.IsEnabled = !Debugger.IsAttached;
        }

        private void PluginsTest()
        {
            AddTool(Outlet.WithPlug.Geometry, "Plugins Test", "Test for launching all plugins", () =>
                                                    {
                                                        // Looks up one plugin by ID and needs it to be an
                                                        // Info; otherwise it shows a message and stops.
                                                        if (PluginsManager.Default.GetPluginByID("FireplaceOpeningCalculator") is not Info textGeneratorInfo)
                                                        {
                                                            System.Windows.MessageBox.Show("No TextGeneratorPlugin found");
                                                            return;
                                                        }

                                                        var owner = Window.GetWindow(this);
                                                        // The callback runs only for a Success result and
                                                        // shows the generated text.
                                                        textGeneratorInfo.Show(owner,
                                                                               (Success result) =>
                                                                               {
                                                                                   System.Windows.MessageBox.Show(
                                                                                       "WOOT!! It worked!!\r\n\r\n" +
                                                                                       result.GeneratedText, "WOOT!");
                                                                               });
                                                    });
        }

        #endregion

        #endregion

    }
}
