/*
 * Fills the start page's tool list with one entry per library importer. In TomAndJerryMode it also
 * adds a crash test, a plugin test and a launcher for the console utilities. Every entry is built
 * by AddTool, which adds it to ToolsList and returns it so a caller can adjust it further.
 * InitializeComponent must run first because it creates ToolsList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.MarkupExtensions;
using TorraRa.Importers;
using TorraRa.Wpf.Controls;
using static BriroZo.Wpf.VectorMasks.Arrow.Limit;
using static BriroZo.Wpf.VectorMasks.Outlet;

using Globals=TorraRa.Core.Globals;

namespace TorraRa.Wpf.StartPages
{
	/// <summary>
	/// Interaction logic for ToolsStartPage.xaml
	/// </summary>
	public partial class ToolsStartPage : DockPanel
	{
        public ToolsStartPage()
		{
			InitializeComponent();

            LoadImporters();

            if (BriroZo.Core.Globals.TomAndJerryMode)
            {
                AddCrashTest();
                PluginsTest();
                AddConsoleUtil();
            }
        }

        /// <summary>
        /// Uses the generic tools icon when no geometry is given.
        /// </summary>
        StartListItem AddTool(string name, string description, Action action) => AddTool(GeometryMarkup<BriroZo.Wpf.VectorMasks.Tools>.Geometry, name, description, action);

        StartListItem AddTool(Geometry iconGeometry, string name, string description, Action action)
        {
            StartListItem listItem = new StartListItem
            { 
                IconGeometry = iconGeometry, 
                Title = name, 
                Description = description, 
                Action = action 
            };
            ToolsList.Items.Add(listItem);
            return listItem;
        }

        private void LoadImporters()
        {
            foreach(var importer in ImportersManager.Default.AllLibraryImporters)
            {
                // Each iteration captures its own importer, so each entry starts the importer it
                // was created for.
                AddTool(
                    importer.Name,
                    importer.Description,
                    () =>
                    {
                        var window = Window.GetWindow(this);
                        // The page's window is handed to the importer, and a library it produces
                        // is passed to OpenLibrary with true.
                        importer.Start(window, library => Globals.OpenLibrary(library, true));
                    });
            }
        }

        private void AddConsoleUtil()
        {
            void toolAction()
            {
                var exePath = ApplicationInfo.ExecutableFolder.GetFile("TorraRa.CLI.exe").FullName;
                var startInfo = new System.Diagnostics.ProcessStartInfo { FileName = exePath };

                // With TomAndJerryMode or FireMode set, the console gets /TomAndJerry; with
                // neither, it starts without arguments.
                if (BriroZo.Core.Globals.TomAndJerryMode || Core.Globals.FireMode)
                {
                    startInfo.Arguments = "/TomAndJerry";
                }
                else if (Core.Globals.FireMode)
                {
                    startInfo.Arguments = "/Fire";
                }

                // Disposing the Process object at the end of the local function releases only its
                // handle; the started console keeps running.
                using var process = new System.Diagnostics.Process { StartInfo = startInfo };
                process.Start();
            }

            AddTool("TorraRa Console Utilities", "Console utilities for working with TorraRa data", toolAction);
        }

        private void AddCrashTest()
        {
            // The debugger check happens once, at construction: the entry is disabled while a
            // debugger is attached, and otherwise running it throws from inside the action.
            AddTool(GeometryMarkup<Down>.Geometry, "Crash And Burn", "Purposefully crash the application to test exceptions.",
                () => throw new Exception("ARGH! I got farfed!!!"))
                .IsEnabled = (!System.Diagnostics.Debugger.IsAttached);
        }

        private void PluginsTest()
        {
            AddTool(GeometryMarkup<WithPlug>.Geometry, "Plugins Test", "Test for launching all plugins",
                () =>
                {
                    // The as cast yields null both when no plugin has that ID and when the plugin
                    // is not a text generator, and either case shows the message.
                    Plugins.TextGenerator.Info? plugin = Plugins.PluginsManager.Default.GetPluginByID("FireplaceOpeningCalculator")
                                                        as Plugins.TextGenerator.Info;
                    if (plugin == null)
                    {
                        MessageBox.Show("No TextGeneratorPlugin found");
                        return;
                    }

                    var window = Window.GetWindow(this);
                    // The result callback shows the plugin's generated text in a message box.
                    plugin.Show(window,
                                result => MessageBox.Show("WOOT!! It worked!!\r\n\r\n" + result.GeneratedText, "WOOT!"));
                });
        }
	}
}
