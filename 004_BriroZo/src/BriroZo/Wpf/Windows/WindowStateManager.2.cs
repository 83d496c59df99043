using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;

using BriroZo.Wpf.Displays;

using Newtonsoft.Json;

namespace BriroZo.Wpf.Windows;

/// <summary>
/// This class saves/restores <see cref="Window"/> locations based on the <see
/// cref="BriroZo.Wpf.Displays.DisplayManager.CurrentDisplayArrangementKey"/>. It monitors windows for bounds changed events, and
/// when they occur, it persists the window bounds. Then when the display arrangement changes, it restores a previously saved window
/// bounds if there are any.
/// </summary>
public static class WindowStateManager
{
    /// <summary>
    /// A window state manager storage object of <see cref="WindowStateInfo"/> objects keyed by window keys. 
    /// </summary>
    /// <remarks>
    /// This object is wrapped by a <see cref="WindowStateLookup"/> object to make JSON serialization easier.
    /// </remarks>
    class WindowStateLookup
    {
        /// <summary>
        /// A dictionary containing the window state information for each known window.
        /// </summary>
        [JsonProperty]
        readonly Dictionary<string, WindowStateInfo> Storage = [];

        /// <summary>
        /// Gets/sets the <see cref="WindowStateInfo"/> for this instance of the window for this display arrangement.
        /// </summary>
        public WindowStateInfo this[string windowKey]
        {
            // A key with no entry yields null, which RestoreWindowState reads as nothing saved and
            // falls back to centering the window.
            get => Storage.GetValue(windowKey);
            set => Storage[windowKey] = value;
        }
    }

    /// <summary>
    /// Stores window state information for each known display arrangement.
    /// </summary>
    /// <remarks>
    /// This object is wrapped by a <see cref="WindowStateLookup"/> object to make JSON serialization easier.
    /// </remarks>
    class WindowStatesByDisplayArrangementLookup
    {
        /// <summary>
        /// A dictionary containing the window state information for each known window for each display arrangement.
        /// </summary>
        [JsonProperty]
        readonly Dictionary<string, WindowStateLookup> Storage = [];

        /// <summary>
        /// Gets/sets the <see cref="WindowStateInfo"/> for this instance of the window for this display arrangement.
        /// </summary>
        public WindowStateInfo this[string windowKey]
        {
            // Reads only the current display arrangement, so a window saved under one monitor
            // layout is never restored from another; an unknown arrangement gives null.
            get => Storage.GetValue(DisplayManager.CurrentDisplayArrangementKey)?[windowKey];

            set
            {
                // The arrangement key is read here and again when adding, so it must not change
                // between the two reads or the lookup is stored under a different key.
                WindowStateLookup windowsByWindowKey = Storage.GetValue(DisplayManager.CurrentDisplayArrangementKey);

                if (windowsByWindowKey == null)
                {
                    windowsByWindowKey = new WindowStateLookup();
                    Storage.Add(DisplayManager.CurrentDisplayArrangementKey, windowsByWindowKey);
                }

                // Assigning replaces any earlier entry for this window key, so only the most
                // recent state per window and arrangement is kept.
                windowsByWindowKey[windowKey] = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets the storage object in persistable form.
    /// </summary>
    /// <remarks>
    /// Once retrieved, the caller is responsible for persisting the informaiton so it can be passed back to this class later on.
    /// </remarks>
    public static string PersistenceString
    {
        // The result depends on TypeNameHandling.Auto in the settings below, so deserializing with
        // other settings may not give back the same types.
        get => JsonConvert.SerializeObject(Storage, jsonSerializerSettings);
        set
        {
            // Null, empty or whitespace input leaves the current storage as it is, and a failed
            // parse also leaves it unchanged because the exception is swallowed.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // If there is an exception while deserializing, it likely means that the stored values are of an old format which can simply
                // be ignored, as the windows states will just be regenerated anyway.
                try { Storage = JsonConvert.DeserializeObject<WindowStatesByDisplayArrangementLookup>(value, jsonSerializerSettings); }
                catch { }
            }
        }
    }

    /// <summary>
    /// The JSON serializer settings for persisting <see cref="WindowStateInfo"/> objects.
    /// </summary>
    static readonly JsonSerializerSettings jsonSerializerSettings = new()
    {
        // Absolutely needed because we serialize/deserialize the base class
        TypeNameHandling = TypeNameHandling.Auto,
        // Not needed but helps with reading/debugging
        Formatting = Formatting.Indented
    };

    /// <summary>
    /// The actual storage object where window state is maintained.
    /// </summary>
    /// <remarks>
    /// Each target <see cref="Window"/> can save its state based on its <see cref="WindowStateKeyProperty"/>. Normally this
    /// serialized in <see cref="App"/> startup and shutdown.
    /// </remarks>
    static WindowStatesByDisplayArrangementLookup _storage;
    /// <summary>
    /// Created lazily so reads and writes always have a store, even if PersistenceString is never
    /// set.
    /// </summary>
    static WindowStatesByDisplayArrangementLookup Storage { get => _storage ??= new WindowStatesByDisplayArrangementLookup();
        
        set
        {
            // Assigning a new store restores every tracked window from it straight away, so
            // setting PersistenceString after windows are open moves them.
            if (_storage == value) return;
            _storage = value;
            if (_storage != null)  foreach (Window w in TrackedWindows) RestoreWindowState(w);
        }
    }

    /// <summary>
    /// A collection of the windows that are being managed for state.
    /// </summary>
    static readonly HashSet<Window> TrackedWindows = [];

    /// <summary>
    /// An internal collection of the windows which have bounds changes but the changes have not yet been persisted.
    /// </summary>
    static readonly HashSet<Window> QueuedWindowsToStore = [];

    /// <summary>
    /// A timer with a delay for batching up position/size storing. It is reset each time position/size updates queue between start and end.
    /// </summary>
    static readonly System.Timers.Timer WindowBoundsChangedDelayTimer = new() { Interval = 400, AutoReset = false };

    /// <summary>
    /// Subscribes to application exit, display arrangement changes and the bounds changed delay timer.
    /// </summary>
    static WindowStateManager()
    {
        // The static constructor runs on first use, so Application.Current must already exist by
        // then or this line throws.
        Application.Current.Exit += Application_Exit;
        DisplayManager.DisplayArrangementChanged += DisplayManager_DisplayArrangementChanged;
        // The timer raises Elapsed on a thread-pool thread; the handler marshals its work to the
        // dispatcher before touching windows.
        WindowBoundsChangedDelayTimer.Elapsed += Window_BoundsChanged;
    }

    /// <summary>
    /// Implementation property for <see cref="WindowStateKeyProperty"/>.
    /// </summary>
    static object Coerce_WindowStateKey(DependencyObject target, object baseValue)
    {
        // In the designer the value is left unset, so no window is tracked or moved at design
        // time.
        if (DesignerProperties.GetIsInDesignMode(target)) return DependencyProperty.UnsetValue;

        if (target is not Window) throw new InvalidOperationException("This property can only be applied to Window objects");

        string result = (string)baseValue;
        // Whitespace keys become null, which WindowStateKey_Changed treats as unregistering the
        // window.
        return string.IsNullOrWhiteSpace(result) ? null : result.Trim();
    }

    /// <summary>
    /// Registers the specified window as a window to be managed by the state manager.
    /// </summary>
    static void WindowStateKey_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        Window win = (Window)d;
        string oldValue = (string)e.OldValue, newValue = (string)e.NewValue;

        // A null key stops tracking and drops any pending save, so a later bounds change on this
        // window is never stored.
        if (newValue == null)
        {
            TrackedWindows.Remove(win);
            MonitorPositionChanges(win, false);
            QueuedWindowsToStore.Remove(win);

            win.Closing -= Window_Closing;
            return;
        }

        // Only the first key assignment subscribes to events; changing from one key to another
        // keeps the existing subscriptions and stores later state under the new key.
        if (oldValue == null)
        {
            // Attached before the restore, which detaches and reattaches them itself, so each
            // handler is attached once.
            MonitorPositionChanges(win, true);

            // Restore the last state information
            RestoreWindowState(win);

            // Begin tracking for changes
            TrackedWindows.Add(win);

            // And make sure the state restore is applied again once the window is shown
            win.Initialized += Window_Initialized;

            // And save the state later
            win.Closing += Window_Closing;
        }
    }

    /// <summary>
    /// Gets the window state key for the specified window.
    /// </summary>
    public static string GetWindowStateKey(this Window window) => (string)window.GetValue(WindowStateKeyProperty);

    /// <summary>
    /// Sets the window state key for the specified window.
    /// </summary>
    /// <param name="window">The window whose window key is being set.</param>
    /// <param name="key">The window key to use for saving/restoring window state.</param>
    public static void SetWindowStateKey(this Window window, string key) => window.SetValue(WindowStateKeyProperty, key);

    /// <summary>
    /// A <see cref="DependencyProperty"/> that can be bound to the state of the window or its view model to specify the key used to track window state and restore the
    /// window size and location when its display arrangment changes.
    /// </summary>
    public static readonly DependencyProperty WindowStateKeyProperty = DependencyProperty.RegisterAttached("WindowKey", typeof(string), typeof(WindowStateManager),
        new PropertyMetadata(null, new PropertyChangedCallback(WindowStateKey_Changed), new CoerceValueCallback(Coerce_WindowStateKey)));

    /// <summary>
    /// Uses the type's full name, so every window of the same type shares one saved state.
    /// </summary>
    public static void SetWindowStateKey(this Window window, System.Type typeKey) => window.SetValue(WindowStateKeyProperty, typeKey.FullName);

    /// <summary>
    /// An enum that specifies how to restore window state for the window.
    /// </summary>
    public enum RestoreMode
    {
        /// <summary>
        /// This option indicates that window state should be restored by restoring the location and client rectangle size normally.
        /// </summary>
        Full,

        /// <summary>
        /// This option indicates that window state should only be restored by restoring the client rectangle size rather than
        /// using normal window placement.
        /// </summary>
        SizeOnly,
    }

    /// <summary>
    /// A <see cref="DependencyProperty"/> that can be bound to the state of the window or its view model to specify how the window size and location is restored when its display arrangement changes.
    /// </summary>
    public static readonly DependencyProperty RestoreModeProperty = DependencyProperty.RegisterAttached("RestoreMode", typeof(RestoreMode), typeof(WindowStateManager),
        new FrameworkPropertyMetadata(RestoreMode.Full));

    /// <summary>
    /// Hints to the designer that this attached property only applies to Window elements.
    /// </summary>
    [AttachedPropertyBrowsableForType(typeof(Window))]
    public static RestoreMode GetRestoreMode(Window window) => (RestoreMode)window.GetValue(RestoreModeProperty);
    public static void SetRestoreMode(Window window, RestoreMode value) => window.SetValue(RestoreModeProperty, value);

    /// <summary>
    /// Implementation property for <see cref="CanRestoreMinimizedProperty"/>.
    /// </summary>
    static object Coerce_CanRestoreMinimized(DependencyObject target, object baseValue)
    {
        if (DesignerProperties.GetIsInDesignMode(target)) return DependencyProperty.UnsetValue;

        // Applying this property to a non-Window throws, except in design mode where the check
        // above returns first.
        if (target is not Window) throw new InvalidOperationException("This property can only be applied to Window objects");

        return baseValue;
    }

    /// <summary>
    /// Gets or sets whether the window is restored to a minimized state when its display arrangement changed. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// By default this value is false, and when a window previously persisted in the minimized state
    /// when the display arrangement changes, the window will be restored to its un-minimized state.
    /// </para>
    /// <para>
    /// If this value is set to true, then minimized windows when the display arrangement changed will be
    /// restored to a minimized state.
    /// </para>
    /// </remarks>
    public static readonly DependencyProperty CanRestoreMinimizedProperty = DependencyProperty.RegisterAttached("CanRestoreMinimized", typeof(bool), 
        typeof(WindowStateManager), new PropertyMetadata(false, null, Coerce_CanRestoreMinimized ));
    public static bool GetCanRestoreMinimized(Window obj) => (bool)obj.GetValue(CanRestoreMinimizedProperty);
    public static void SetCanRestoreMinimized(Window obj, bool value) => obj.SetValue(CanRestoreMinimizedProperty, value);

    /// <summary>
    /// Monitors or stops monitoring the window for <see cref="Window.SizeChanged"/> and <see cref="Window.LocationChanged"/> events.
    /// </summary>
    static void MonitorPositionChanges(Window window, bool enabled)
    {
        if (enabled)
        {
            window.LocationChanged += Window_BoundsChanging;
            window.SizeChanged += Window_BoundsChanging;
        }
        else
        {
            window.LocationChanged -= Window_BoundsChanging;
            window.SizeChanged -= Window_BoundsChanging;
        }
    }

    /// <summary>
    /// Restores the bounds of each window when the desktop arrangement changes.
    /// </summary>
    static void DisplayManager_DisplayArrangementChanged(string arrangementKey)
        => TrackedWindows.ForEach(w => RestoreWindowState(w));

    /// <summary>
    /// Restores window state when the window is firt initialized, which will happen when the <see cref="Window"/> is shown, generally.
    /// </summary>
    static void Window_Initialized(object sender, System.EventArgs e)
    {
        Window window = (Window)sender;

        // Unsubscribes first so the restore runs only once per window, even though Initialized was
        // hooked when the key was set.
        window.Initialized -= Window_Initialized;
        RestoreWindowState(window);
    }

    static void Window_BoundsChanging(object sender, System.EventArgs e)
    {
        // Each move or resize pushes the save back by 400 ms, so a drag produces one save after it
        // ends rather than one per event.
        WindowBoundsChangedDelayTimer.Restart();

        Window win = (Window)sender;
        QueuedWindowsToStore.Add(win);
    }
    static void Window_BoundsChanged(object sender, ElapsedEventArgs e)
    {
        // Runs on the timer thread; Invoke blocks it until the UI thread has saved every window in
        // the batch.
        Application.Current.Dispatcher.Invoke(() =>
        {
            // Copied and cleared on the UI thread so windows queued while saving go into the next
            // batch instead of being lost.
            List<Window> windowsToStore = QueuedWindowsToStore.ToList();
            QueuedWindowsToStore.Clear();

            // Keep track of each window's position and desktop arrangement
            foreach (var win in windowsToStore)
            {
                SaveWindowState(win);
            }
        });
    }

    /// <summary>
    /// Remember the window bounds when the window is closed.
    /// </summary>
    static void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        Window window = (Window)sender;

        // Saves on close even if a batched save is still pending, so the final bounds are kept.
        SaveWindowState(window);
        QueuedWindowsToStore.Remove(window);
        TrackedWindows.Remove(window);
    }

    /// <summary>
    /// Perform cleanup necessary when the app is exiting.
    /// </summary>
    static void Application_Exit(object sender, ExitEventArgs e)
    {
        // Clean up when the application exits
        DisplayManager.DisplayArrangementChanged -= DisplayManager_DisplayArrangementChanged;
    }

    /// <summary>
    /// Creates or updates window state information for the window.
    /// </summary>
    static void SaveWindowState(Window window)
    {
        string windowKey = GetWindowStateKey(window);
        WindowStateInfo info = new(window);
        // Stored under the current display arrangement only.
        Storage[windowKey] = info;
    }

    /// <summary>
    /// Restores window state for the window.
    /// </summary>
    /// <remarks>
    /// If the <paramref name="window"/> has <see cref="RestoreModeProperty"/> 
    /// equal to <see cref="RestoreMode.SizeOnly"/> then the window size is restored to the previous client rectangle but window placement
    /// is retained.
    /// </remarks>
    public static bool RestoreWindowState(Window window)
    {
        string windowKey = GetWindowStateKey(window);
        WindowStateInfo info = Storage[windowKey];
        if (info == null)
        {
            // Without saved state the window is centred on its owner when it has one, otherwise on
            // the screen.
            window.WindowStartupLocation = window.Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            return false;
        }

        // The window is loaded before its bounds are set, so the restored values are applied to a
        // loaded window.
        window.ForceLoad();

        // Make sure the other window state isn't queued while we're updating it
        QueuedWindowsToStore.Remove(window);

        // Don't respond to the window movement while we're doing the adjustment. We'll do it all at once
        MonitorPositionChanges(window, false);

        bool canRestoreMinimized = GetCanRestoreMinimized(window);

        // Rect.Empty means no usable bounds were saved, so position is only applied in Full mode
        // with real bounds; size is applied separately below.
        if (GetRestoreMode(window) == RestoreMode.Full && info.RestoreBounds != Rect.Empty)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = info.RestoreBounds.Left;
            window.Top = info.RestoreBounds.Top;
        }
        else
        {
            window.WindowStartupLocation = window.Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
        }

        // Size is restored in both modes, and Width and Height on Rect.Empty are not used.
        if (info.RestoreBounds != Rect.Empty)
        {
            window.Width = info.RestoreBounds.Width;
            window.Height = info.RestoreBounds.Height;
        }

        // Show the window since we're about to restore its window state
        window.Visibility = Visibility.Visible;

        // Only restore minimized state if the window's CanRestoreMinimized property is true
        window.WindowState = !canRestoreMinimized && info.WindowState == WindowState.Minimized ? WindowState.Normal : info.WindowState;

        // Runs after position, size and state are set so the final placement can be corrected
        // against the current displays.
        DisplayManager.EnsureWindowPlacementIsValid(window);

        // We're done, so monitor the window for position changes again
        MonitorPositionChanges(window, true);

        return true;
    }

    /// <summary>
    /// A container for window state information.
    /// </summary>
    class WindowStateInfo
    {
        /// <summary>
        /// Parameterless constructor for JSON only.
        /// </summary>
        /// <remarks>
        /// This is necessary because <see cref="TypeNameHandling.Auto"/> is used to serialize the container objects, which ensures proper
        /// round-trip serialization of the derived class, but that implies deserialization instantiates the base class directly, so it cannot
        /// call a constructor with parameters, which normally would just be called. While this is cleaner, using a custom JSON converter is
        /// even more complicated.
        /// </remarks>
        public WindowStateInfo() { }

        /// <summary>
        /// Creates an instance of this object container to store window state information.
        /// </summary>
        public WindowStateInfo(Window window)
        {
            // RestoreBounds holds the normal-state rectangle even while maximized or minimized, so
            // restoring WindowState later does not lose the normal size.
            RestoreBounds = window.RestoreBounds;
            WindowState = window.WindowState;
        }

        /// <summary>
        /// Gets or sets the window's restore bounds as a <see cref="Rect"/>.
        /// </summary>
        public Rect RestoreBounds { get; set; }

        /// <summary>
        /// Gets or sets the window's <see cref="System.Windows.WindowState"/> as a <see cref="WindowState"/>.
        /// </summary>
        public WindowState WindowState { get; set; }
    }
}
