/*
 * Reads window-layout and application settings from two files in the user's local data folder when
 * the App object is built, and writes them back on exit. The same save also runs from the global
 * exception handler. Before that, the handler tries to save persistable files and each open
 * context editor window.
 */
using BriroZo.Core;
using BriroZo.Core.Persistence;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Windows;
using Serilog;
using Serilog.Sinks.Async;
using Serilog.Sinks.Debug;
using Serilog.Sinks.File;
using TorraRa.Model;
using TorraRa.Wpf;
using TorraRa.Wpf.Windows;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace TorraRa;

public partial class App : BriroZo.Wpf.ApplicationBase
{
    public void LoadSettings()
    {
        WindowStateManager.PersistenceString = WindowStatesFileInfo.ReadContentsAsString();
        Settings.Init(SettingsFileInfo.ReadContentsAsString());
    }

    public void SaveSettings()
    {
        WindowStatesFileInfo.Write(WindowStateManager.PersistenceString);
        SettingsFileInfo.Write(Settings.Current.PersistenceString);
        CompanyInfo.Current.Save();
    }

    /// <summary>
    /// Field initializers run before the constructor body, so both FileInfo paths exist when the
    /// constructor calls LoadSettings.
    /// </summary>
    private readonly FileInfo WindowStatesFileInfo = ApplicationInfo.UserLocalDataFolder.GetFile("WindowStates.settings");
    private readonly FileInfo SettingsFileInfo = ApplicationInfo.UserLocalDataFolder.GetFile($"{ApplicationInfo.ProductName}.settings");

    public App()
    {
        InitializeComponent();
        LoadSettings();
        InitializeBranding();
    }

    protected override void OnExit(ExitEventArgs e)
    {
        SaveSettings();
        base.OnExit(e);
    }

    protected override void GlobalExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Save all persistable files before the app crashes.
        try { PersistableFile.SaveAll(); } catch { }
        // Each save has its own try block. One failing window therefore cannot skip the rest, the
        // settings save, or the base handler.
        foreach (ContextEditorWindow window in ContextEditorWindow.ExistingWindows)
            try { window.Save(); } catch { }
        try { SaveSettings(); } catch { }

        base.GlobalExceptionHandler(sender, e);
    }
}
