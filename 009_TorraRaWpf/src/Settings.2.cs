/*
 * Holds user settings as one process-wide instance, which Init must create before Current is read.
 * Init restores the instance from a JSON string produced by PersistenceString and falls back to
 * defaults when the string is blank or unreadable.
 */
using BriroZo.Core;
using Newtonsoft.Json;
using TorraRa.Core.Versions;
using TorraRa.Model;
using TorraRa.Plugins.Core;
using TorraRa.Wpf.Controls.ImportMetadata;
using System.Collections.Concurrent;

namespace TorraRa.Wpf
{
    public class Settings
    {
        #region static

        private static Settings _current;

        /// <summary>
        /// A second call throws, even if the first call produced defaults. Only JsonReaderException
        /// is swallowed, so malformed text yields defaults while other serialization errors
        /// propagate. A JSON literal null deserializes to null and also yields defaults.
        /// </summary>
        public static void Init(string persistenceString = default)
        {
            if (_current != default)
                throw new BriroZo.Core.Exceptions.AlreadyInitializedException(_current);

            if (!string.IsNullOrWhiteSpace(persistenceString))
            {
                try { _current = JsonConvert.DeserializeObject<Settings>(persistenceString); }
                catch (JsonReaderException) { }
            }
            if (_current == null)
                _current = new Settings();
        }

        [System.Diagnostics.DebuggerHidden]
        public static Settings Current => _current ?? throw new BriroZo.Core.Exceptions.NotInitializedException(nameof(Settings));

        #endregion

        public SortIndexStorage SortIndexes = new SortIndexStorage();

        public class SortIndexStorage
        {
            public int AvailableLibraries { get; set; } = 1;
            public int AvailableReports { get; set; } = 1;
        }

        public BriroZo.Core.Geometry.Size MaxImageSize { get; set; } = new BriroZo.Core.Geometry.Size(1024, 1024);

        public BriroZo.Core.Media.DPI DefaultDPI { get; set; } = 96;

        public BriroZo.Wpf.Persistence.DefinitionStorage LayoutDefinitions = new BriroZo.Wpf.Persistence.DefinitionStorage();

        private Settings()
        {
        }

        /// <summary>
        /// This is excluded from serialization because it is the serialized form itself.
        /// </summary>
        [JsonIgnore]
        public string PersistenceString => JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);

        #region UserInterface Related

        /// <summary>
        /// The value is not stored in this object but in the global LayoutManager.LayoutScale.
        /// Saving therefore captures the live scale, and loading a string writes it straight back.
        /// </summary>
        public double UserInterface_ScaleFactor
        {
            get => BriroZo.Wpf.Layout.LayoutManager.LayoutScale;
            set => BriroZo.Wpf.Layout.LayoutManager.LayoutScale = value;
        }

        #endregion
        #region Persisted Settings

        public string LastSelectedStartItemTitle { get; set; }
        public string LastSelectedPrintPresetName { get; set; }

        #endregion
    }
}
