using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.Spelling;
using BriroZo.Wpf.Windows;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using TorraRa.Core;
using TorraRa.Core.Licensing;
using TorraRa.Model;
using TorraRa.Wpf;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Windows;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace TorraRa;

public static class EntryPoint
{
    [STAThread]
    public static int Main(string[] rawArgs)
    {
        // Parse args
        bool showSplash = true;
        bool alwaysOnTop = false;
        bool uiTest = false;

        // Flags can appear in any order and repeat; unmatched arguments are ignored.
        var args = rawArgs.Select(rawArg => new CommandLineArgument(rawArg));
        foreach (CommandLineArgument arg in args)
        {
            if (arg.Matches("TomAndJerry")) BriroZo.Core.Globals.TomAndJerryMode = true;
            if (arg.Matches("FireAdmin")) Core.Globals.FireMode = true;
            if (arg.Matches("Staging")) LicensingManager.UseStagingServer = true;
            if (arg.Matches("AlwaysOnTop")) alwaysOnTop = true;
            if (arg.Matches("UITest")) uiTest = true;

            if (arg.Matches("NoSplash")) showSplash = false;
        }

        // Configure logging BEFORE the application instance check so we log all launches
        string logFileName = Path.Combine(ApplicationInfo.UserLocalDataFolder.FullName, "Logs", ".smlog");
        // Logging is set up before the single-instance check so rejected second launches are still
        // recorded.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Debug()
            .WriteTo.Async(a => a.File(logFileName, LogEventLevel.Verbose, "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31))
            .WriteTo.Debug(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        Log.Information("Application Started\r\n - Launch arguments:     {args}\r\n - Executable File:      {application}\r\n - Data Directory:       {dataDirectory}", rawArgs, ApplicationInfo.ExecutableFile.FullName, ApplicationInfo.UserLocalDataFolder.FullName);

        // Intentionally disable hardware rendering until we have time for full Direct3D integration and validation
        Log.Warning("Intentionally disabling hardware rendering in EntryPoint");
        // Must be set before any window is created to take effect for the whole process.
        RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;

        // Allow only a single instance to run at a time
        if (!ApplicationBase.InitializeAsFirstInstance(ApplicationInfo.ProductName))
        {
            Log.Warning("Application already running. Exiting...");
            // A non-zero exit code marks a launch that was refused because another copy holds the
            // instance lock.
            return 1;
        }

        // Show the Splash Screen, if wanted to allow app to load
        if (showSplash && !uiTest)
        {
            var splashScreen = new SplashScreen("Resources/SplashScreen/SplashScreen.png");
            splashScreen.Show(false, topMost: true);
            // Runs off the UI thread, so closing must be marshalled back through the dispatcher;
            // Application.Current is only set once App is constructed below, well within the
            // delay.
            _ = Task.Run(async () =>
            {
                await Task.Delay(1800); // Short delay for splash screen to show, but not too long to become annoying (e.g. if loading takes longer than expected, we don't want the splash to just sit there for a long time)

                // Ensure Close() is called on the UI thread
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Fades out over 200 ms after roughly 1.8 s, whether or not loading has
                    // finished.
                    splashScreen.Close(TimeSpan.FromMilliseconds(200));
                });
            });
        }

        // Runs before App is created so the dictionary file exists before any spell-checked
        // control loads.
        InitializeCustomSpellingDictionary();

        // Cached licence state is loaded first so the start window can show a status without
        // waiting for the network.
        LicensingManager.Shared.InitializeFromCache();

        // Startup application
        var app = new App();

        var window = (uiTest) ? (Window)TestWindow.Shared : (Window)StartWindow.Shared;

        // Refresh license on UI thread after show to avoid deadlock and single-threaded performance issues.
        window.Dispatcher.BeginInvoke(async () =>
        {
            await LicensingManager.Shared.RefreshAsync();
        }, DispatcherPriority.Background);

        // Set up a lightweight recurring check so cached expiry is detected without a restart.
        // This serves two purposes: it refreshes the display state (status bar, dashboard)
        // from cache as soon as grace / trial-ended thresholds are crossed, and it fires an
        // online validation whenever the online check grace period has elapsed.
        StartRecurringLicenseCheck(window);

        // Applied here because the command-line flag is parsed before the window exists.
        window.Topmost = alwaysOnTop;
        app.Run(window);

        Log.Information("Application shutting down...\n");
        // Flushes the async file sink; without it the last entries may be lost.
        Log.CloseAndFlush();

        return 0;
    }

    private static void StartRecurringLicenseCheck(Window window)
    {
        // The periodic check is intentionally a lightweight recurring cache check:
        //   - RefreshDisplayState() instantly re-evaluates cached state and fires
        //     GraceStarted / TrialEnded when grace or trial-end boundaries are crossed.
        //   - RefreshAsync() is only called once NeedsOnlineVerification is true.
        bool isChecking = false;
        // Ticks every 5 minutes on the window's dispatcher, so the handler and the flag below run
        // on the UI thread.
        var timer = new DispatcherTimer(TimeSpan.FromMinutes(5), DispatcherPriority.Background, async (_, _) =>
        {
            // Lightweight path: re-evaluate cached state on every tick to catch
            // threshold crossings (grace start, trial end) without making an HTTP call.
            LicensingManager.Shared.RefreshDisplayState();

            // The flag stops overlapping online refreshes when one takes longer than the interval,
            // because the async handler returns at its first await.
            if (isChecking || !LicensingManager.Shared.NeedsOnlineVerification) return;

            isChecking = true;
            try
            {
                await LicensingManager.Shared.RefreshAsync();
            }
            finally
            {
                // Reset in finally so a failed refresh does not block all later checks.
                isChecking = false;
            }
        }, window.Dispatcher);

        // Stopping on close keeps the timer from holding the window and firing after shutdown.
        window.Closed += (_, _) => timer.Stop();
    }

    private static void InitializeCustomSpellingDictionary()
    {
        string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Spelling", "TorraRa.dic");
        var file = new FileInfo(filePath);
        if (!file.Exists)
        {
            // Create empty file
            Directory.CreateDirectory(file.DirectoryName);
            // Written as UTF-16 with a byte-order mark, the encoding expected for the user
            // dictionary file.
            File.WriteAllText(filePath, string.Empty, Encoding.Unicode);
        }
        // Refresh clears the cached "does not exist" state read before the file was created.
        file.Refresh();
        SpellCheck.UserDictionaryFile = file;
        SpellCheck.EditUserDictionary = UserDictionaryEditor.Show;
    }
}
