using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Interop;
using Newtonsoft.Json;

using BriroZo.Wpf.Displays;

namespace BriroZo.Wpf.Windows;

/// <summary>
/// Keeps each keyed window's restore bounds and state separately for every display arrangement. It
/// restores them when the key is first set, on Initialized, when the whole store is replaced, and
/// when the arrangement changes.
/// </summary>
public static class WindowStateManager
{

   #region Private Types

   /// <summary>
   /// RestoreBounds is the normal-state rectangle, so a maximized or minimized window still records
   /// its normal size and position.
   /// </summary>
   private class WindowStateInfo
   {
      public WindowStateInfo()
      {
      }

      public WindowStateInfo(Window window)
      {
         RestoreBounds = window.RestoreBounds;
         WindowState = window.WindowState;
      }

      public Rect RestoreBounds { get; set; }
      public WindowState WindowState { get; set; }

   }

   /// <summary>
   /// Window key to saved state for one display arrangement. Only the private dictionary is
   /// serialized, through JsonProperty.
   /// </summary>
   private class WindowStateLookup
   {
      [JsonProperty]
      readonly Dictionary<string, WindowStateInfo> Storage = new();

      public WindowStateInfo? this[string windowKey]
      {
         get => Storage.GetValue(windowKey);
         [param: DisallowNull]
         set => Storage[windowKey] = value;
      }
   }

   /// <summary>
   /// Top level of the persisted data: arrangement key, then window key. Reads and writes always
   /// use the arrangement current at the moment of the call, so one window can hold different
   /// bounds per monitor setup.
   /// </summary>
   private class WindowStatesByDisplayArrangementLookup
   {
      [JsonProperty]
      readonly Dictionary<string, WindowStateLookup> Storage = new();

      public WindowStateInfo? this[string windowKey]
      {
         get => Storage.GetValue(DisplayManager.CurrentDisplayArrangementKey)?[windowKey];
         [param: DisallowNull]
         set
         {
            var lookup = Storage.GetValue(DisplayManager.CurrentDisplayArrangementKey);
            if (lookup == null)
            {
               lookup = new WindowStateLookup();
               // The first write under a new arrangement creates its lookup.
               Storage.Add(DisplayManager.CurrentDisplayArrangementKey, lookup);
            }
            lookup[windowKey] = value;
         }
      }

   }

   public enum RestoreMode
   {
      Full,
      SizeOnly,
   }

   #endregion

   #region Private Fields

   /// <summary>
   /// Tracked windows are restored again when the arrangement changes or new storage is assigned.
   /// Queued windows are those moved or resized since the last timer tick.
   /// </summary>
   static readonly HashSet<Window> TrackedWindows;
   static readonly HashSet<Window> QueuedWindowsToStore;
   static readonly System.Timers.Timer WindowBoundsChangedDelayTimer;

   private static readonly JsonSerializerSettings jsonSerializerSettings = new()
   {
      TypeNameHandling = TypeNameHandling.None,
      Formatting = Formatting.Indented
   };

   static WindowStatesByDisplayArrangementLookup? _storage;

   #endregion

   #region Static Constructor

   static WindowStateManager()
   {
      TrackedWindows = new HashSet<Window>();
      QueuedWindowsToStore = new HashSet<Window>();
      // 400 ms debounce. With AutoReset false, Elapsed fires once per start rather than repeating.
      WindowBoundsChangedDelayTimer = new System.Timers.Timer(400) { AutoReset = false };

      // Runs on first use of the class, so Application.Current must already exist; a null here
      // makes the type initializer fail.
      Application.Current.Exit += Application_Exit;
      DisplayManager.DisplayArrangementChanged += DisplayManager_DisplayArrangementChanged;
      WindowBoundsChangedDelayTimer.Elapsed += Window_BoundsChanged;
   }

   #endregion


   /// <summary>
   /// Blank text and malformed JSON are ignored and the current data is kept. Valid JSON replaces
   /// everything and re-restores tracked windows. A JSON null leaves the store empty on the next
   /// read.
   /// </summary>
   public static string? PersistenceString
   {
      get => JsonConvert.SerializeObject(Storage, jsonSerializerSettings);
      set
      {
         if (string.IsNullOrWhiteSpace(value) == false)
         {
            try { Storage = JsonConvert.DeserializeObject<WindowStatesByDisplayArrangementLookup>(value, jsonSerializerSettings); }
            catch { /* Ignore... */ }
         }
      }
   }

   private static WindowStatesByDisplayArrangementLookup Storage
   {
      get => _storage ??= new WindowStatesByDisplayArrangementLookup();
      [param: AllowNull]
      set
      {
         // Reference comparison; assigning the same instance skips the restore pass.
         if (_storage == value) return; // no change
         _storage = value;

         if (_storage != null)
         {
            foreach (Window w in TrackedWindows) RestoreWindowState(w); // restore applicable window states
         }
      }
   }

   #region Extension Methods

   #region WindowStateKeyProperty

   public static readonly DependencyProperty WindowStateKeyProperty = DependencyProperty.RegisterAttached(
      "WindowKey",
      typeof(string),
      typeof(WindowStateManager),
      new PropertyMetadata(null,
         new PropertyChangedCallback(WindowStateKey_Changed),
         new CoerceValueCallback(Coerce_WindowStateKey)));

   /// <summary>
   /// Blank or whitespace keys become null, which detaches the window. Other keys are trimmed, so "
   /// Main " and "Main" share a saved state.
   /// </summary>
   private static object? Coerce_WindowStateKey(DependencyObject target, object? baseValue)
   {
      // Value coercion is used at time of GetValue, so lets make sure the target is indeed a window
      if (DesignerProperties.GetIsInDesignMode(target)) return DependencyProperty.UnsetValue;
      if (target is not Window) throw new InvalidOperationException("This property can only be applied to Window objects");

      var key = (string?) baseValue;
      return string.IsNullOrWhiteSpace(key) ? null : key.Trim();
   }

   private static void WindowStateKey_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
   {
      var window = (Window) d;
      var oldKey = (string?) e.OldValue;
      var newKey = (string?) e.NewValue;

      // Only the change from no key to a key hooks the handlers. Changing one key to another only
      // changes the key used by later saves and restores.
      if (newKey != null)
      {
         if (oldKey == null)
         {
            // Start managing this window's state
            MonitorPositionChanges(window, true);
            RestoreWindowState(window);
            TrackedWindows.Add(window);
            // Restores once more after initialization, when XAML has applied its own sizes, then
            // unhooks itself.
            window.Initialized += Window_Initialized;
            window.Closing += Window_Closing;
         }
      }
      else
      {
         // NOTE: Keys can never be null, but if one is set, it becomes disconnected from management (removed from tracking)
         TrackedWindows.Remove(window);
         MonitorPositionChanges(window, false);
         QueuedWindowsToStore.Remove(window);
         window.Closing -= Window_Closing;
      }
   }

   public static string? GetWindowStateKey(this Window window) => (string?) window.GetValue(WindowStateKeyProperty);

   public static void SetWindowStateKey(this Window window, string? key) => window.SetValue(WindowStateKeyProperty, key);

   /// <summary>
   /// Uses the type's full name, so all windows of one type share a saved state.
   /// </summary>
   public static void SetWindowStateKey(this Window window, System.Type typeKey) => window.SetValue(WindowStateKeyProperty, typeKey.FullName);
   
   #endregion

   #region RestoreModeProperty

   public static readonly DependencyProperty RestoreModeProperty = DependencyProperty.RegisterAttached(
      "RestoreMode",
      typeof(RestoreMode),
      typeof(WindowStateManager),
      new FrameworkPropertyMetadata(RestoreMode.Full));

   [AttachedPropertyBrowsableForType(typeof(Window))]
   public static RestoreMode GetRestoreMode(Window window) => (RestoreMode) window.GetValue(RestoreModeProperty);

   public static void SetRestoreMode(Window window, RestoreMode value) => window.SetValue(RestoreModeProperty, value);

   #endregion

   #region CanRestoreMinimizedProperty

   public static readonly DependencyProperty CanRestoreMinimizedProperty = DependencyProperty.RegisterAttached(
      "CanRestoreMinimized",
      typeof(bool),
      typeof(WindowStateManager),
      new PropertyMetadata(false, null, new CoerceValueCallback(Coerce_CanRestoreMinimized)));

   private static object? Coerce_CanRestoreMinimized(DependencyObject target, object? baseValue)
   {
      if (DesignerProperties.GetIsInDesignMode(target)) return DependencyProperty.UnsetValue;
      if (target is not Window) throw new InvalidOperationException("This property can only be applied to Window objects");
      return baseValue;
   }

   public static bool GetCanRestoreMinimized(Window obj) => (bool) obj.GetValue(CanRestoreMinimizedProperty);

   public static void SetCanRestoreMinimized(Window obj, bool value) => obj.SetValue(CanRestoreMinimizedProperty, value);

   #endregion

   #endregion

   #region Event Handlers

   private static void MonitorPositionChanges(Window window, bool enabled)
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

   private static void DisplayManager_DisplayArrangementChanged(string? arrangementKey)
   {
      // Windows with no entry for the new arrangement keep their current bounds.
      TrackedWindows.ForEach(w => RestoreWindowState(w)); // restore window states for the new arrangement
   }

   private static void Window_Initialized(object sender, EventArgs e)
   {
      var window = (Window) sender;
      window.Initialized -= Window_Initialized;
      RestoreWindowState(window);
   }

   /// <summary>
   /// Every move or resize restarts the timer and queues the window.
   /// </summary>
   private static void Window_BoundsChanging(object sender, EventArgs e)
   {
      // We want to debounce these events because we only want to save the window state once changes settle down;
      // otherwise, we get hundreds of messages
      WindowBoundsChangedDelayTimer.Restart();

      // Mark the window to update its state once the debounce event fires
      var window = (Window) sender;
      QueuedWindowsToStore.Add(window);
   }

   /// <summary>
   /// Elapsed is raised on a thread-pool thread. The queue is copied and cleared, and window
   /// properties are read, on the UI thread through the dispatcher.
   /// </summary>
   private static void Window_BoundsChanged(object sender, System.Timers.ElapsedEventArgs e)
   {
      // Save the state of all windows queued since the last debounce
      Application.Current.Dispatcher.Invoke(() =>
      {
         var windowsToStore = QueuedWindowsToStore.ToList();
         QueuedWindowsToStore.Clear();
         foreach (var window in windowsToStore)
            SaveWindowState(window);
      });
   }

   private static void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
   {
      var window = (Window) sender;
      // Saves the final bounds and stops tracking, so later arrangement changes leave the closed
      // window alone. A cancelled close keeps the bounds handlers, as the window stays open.
      SaveWindowState(window);
      TrackedWindows.Remove(window);
      QueuedWindowsToStore.Remove(window);
      if (!e.Cancel)
         MonitorPositionChanges(window, false);
   }

   private static void Application_Exit(object sender, ExitEventArgs e)
   {
      DisplayManager.DisplayArrangementChanged -= DisplayManager_DisplayArrangementChanged;
   }

   #endregion
   
   #region Helper Methods

   /// <summary>
   /// Stores under the current arrangement. A null key makes the dictionary throw, so only keyed
   /// windows may reach here.
   /// </summary>
   private static void SaveWindowState(Window window)
   {
      var key = GetWindowStateKey(window);
      var stateInfo = new WindowStateInfo(window);
      Storage[key] = stateInfo;
   }

   /// <summary>
   /// Returns false when nothing is saved for this key under the current arrangement.
   /// </summary>
   public static bool RestoreWindowState(Window window)
   {
      var key = GetWindowStateKey(window);
      var stateInfo = Storage[key];
      if (stateInfo == null)
      {
         // NOTE: Not assigning an initial state isn't necessarily a bad thing; we'll let the BCLs chose that
         // if we don't explicitly set this state. However, we want to ensure OwnerCenter value is valid.
         window.WindowStartupLocation = window.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
         return false;
      }

      window.ForceLoad();
      // Drops any pending save and detaches the bounds handlers, so the values set below are not
      // debounced back into storage as a user change.
      QueuedWindowsToStore.Remove(window);
      MonitorPositionChanges(window, false);

      var canRestoreMinimized = GetCanRestoreMinimized(window);

      // Restore window bounds and state
      if (GetRestoreMode(window) == RestoreMode.Full && stateInfo.RestoreBounds != Rect.Empty)
      {
         // Manual is needed for Left and Top to take effect; this only happens in Full mode with
         // non-empty bounds.
         window.WindowStartupLocation = WindowStartupLocation.Manual;
         window.Left = stateInfo.RestoreBounds.Left;
         window.Top = stateInfo.RestoreBounds.Top;
      }
      else
      {
         // NOTE: Not assigning an initial state isn't necessarily a bad thing; we'll let the BCLs chose that
         // if we don't explicitly set this state. However, we want to ensure OwnerCenter value is valid.
         window.WindowStartupLocation = window.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
      }

      // Size is applied in both modes. In SizeOnly the position comes from the centering startup
      // location.
      if (stateInfo.RestoreBounds != Rect.Empty)
      {
         window.Width = stateInfo.RestoreBounds.Width;
         window.Height = stateInfo.RestoreBounds.Height;
      }

      // We ensure visibility so XAML can have Visibility=Hidden or Collapsed, and we won't have problems restoring
      // minimized state or maximized state. Because the window isn't visible, there won't be a flash and window
      // will start out at the proper size and state.
      window.Visibility = Visibility.Visible;

      // Force a specific window state or a normal window state 
      window.WindowState = ((canRestoreMinimized == false) && (stateInfo.WindowState == WindowState.Minimized)) ?
         WindowState.Normal : stateInfo.WindowState;

      // Ensure window placement is valid with current display arrangement
      DisplayManager.EnsureWindowPlacementIsValid(window);

      // Reattached only after every bound and the state have been set.
      MonitorPositionChanges(window, true);

      return true;
   }

   #endregion
}
