/*
 * Holds one process-wide settings object that is read from and written to a JSON string. Init must
 * run exactly once before Current is used. Both Init and PersistenceString use Newtonsoft.Json.
 */
using BriroZo.Core.Exceptions;
using BriroZo.Core.Geometry;
using BriroZo.Core.Media;
using Newtonsoft.Json;
using Size = BriroZo.Core.Geometry.Size;

namespace TorraRa.Wpf;

public class Settings
{
    private static Settings _current;

    /// <summary>
    /// Calling Init a second time throws. Empty, whitespace or unreadable JSON, or JSON that
    /// deserializes to null, leaves the default values in place.
    /// </summary>
    public static void Init(string persistenceString = null)
    {
        if (_current != null)
        {
            throw new AlreadyInitializedException(_current);
        }

        if (!string.IsNullOrWhiteSpace(persistenceString))
        {
            try
            {
                _current = JsonConvert.DeserializeObject<Settings>(persistenceString);
            }
            catch (JsonReaderException)
            {
                // Problem with persistenceString, just ignore
            }
        }

        if (_current == null)
        {
            _current = new Settings();
        }
    }

    /// <summary>
    /// Current throws until Init has run.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public static Settings Current => _current ?? throw new NotInitializedException(nameof(Settings));

    public int InteractivePreview_ImagesPerRow { get; set; } = 4;
    public class SortIndexStorage
    {
        public int AvailableLibraries { get; set; } = 1;
        public int AvailableReports { get; set; } = 1;
    }

    /// <summary>
    /// Public fields like this one are serialized along with the properties.
    /// </summary>
    public SortIndexStorage SortIndexes = new();

    public BriroZo.Wpf.Persistence.DefinitionStorage LayoutDefinitions = new();

    /// <summary>
    /// The maximum size an image can have before gets converted for faster display and lower memory use.
    /// </summary>
    public Size MaxImageSize { get; set; } = new Size(1024, 1024);

    public DPI DefaultDPI { get; set; } = (DPI)96d;

    private Settings() { }

    /// <summary>
    /// JsonIgnore keeps this property from serializing itself.
    /// </summary>
    [JsonIgnore]
    public string PersistenceString => JsonConvert.SerializeObject(this, Formatting.Indented);

    /// <summary>
    /// The property has no backing field here. Saving reads the live LayoutManager.LayoutScale, and
    /// loading writes the stored value straight back to it.
    /// </summary>
    public double UserInterface_ScaleFactor
    {
	    get => BriroZo.Wpf.Layout.LayoutManager.LayoutScale;
        set =>  BriroZo.Wpf.Layout.LayoutManager.LayoutScale = value;
    }

    public string LastSelectedStartItemTitle { get; set; }

    public string LastSelectedPrintPresetName { get; set; }
}
