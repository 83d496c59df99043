/*
 * Plugin view that lets the user pick a flue opening profile and enter its dimensions, and hands
 * the calculation to the FlueOpening model held in DataContext. Choosing a profile builds a fresh
 * model of that profile's type. The constructor can restore an earlier run from settings JSON by
 * selecting the stored profile and copying the stored text fields into the new model. GetResult
 * forwards to that model, or fails when none is selected.
 */
using TorraRa.Core;
using TorraRa.Plugins.Core;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;

namespace TorraRa.Plugins.SyriRia.Calculators;

[Plugin("Flue Opening Calculator")]
public partial class FlueOpeningCalculator : TextGenerator
{
    public FlueOpeningCalculator(string? settingsJSON)
    {
        InitializeComponent();
        UnitsLabel.Text = "Current Units: " + Globals.CurrentDimensionFormatter.Units.PluralValue;

        FlueOpeningProfileSelector.ItemsSource = FlueOpeningProfile.All;

        var settings = GetSettings<Settings>(settingsJSON);
        if(settings is null)
            return;

        // A missing key gives null, and so does a name that matches no profile; either way the
        // view opens with nothing selected and no fields restored.
        var selectedProfile = FlueOpeningProfile.All.FirstOrDefault(p => p.Name == settings.GetValueOrDefault("FlueOpeningProfile"));
        if(selectedProfile is null)
            return;

        FlueOpeningProfileSelector.SelectedItem = selectedProfile;

        // The switch acts on whatever model DataContext now holds, so it relies on the selection
        // above having replaced it through FlueOpeningProfileSelector_SelectionChanged. Keys
        // missing from the settings become empty strings, which validation then reports as blank.
        switch (DataContext)
        {
            case SquareFlueOpening squareOpening:
                squareOpening.Side = settings.GetValueOrDefault("Side", string.Empty);
                break;

            case CircleFlueOpening circleOpening:
                circleOpening.Diameter = settings.GetValueOrDefault("Diameter", string.Empty);
                break;

            case RectangleFlueOpening rectangleOpening:
                rectangleOpening.Length = settings.GetValueOrDefault("Length", string.Empty);
                rectangleOpening.Width = settings.GetValueOrDefault("Width", string.Empty);
                break;

            case OvalFlueOpening ovalOpening:
                ovalOpening.Length = settings.GetValueOrDefault("Length", string.Empty);
                ovalOpening.Width = settings.GetValueOrDefault("Width", string.Empty);
                break;

            case UnlinedFlueOpening unlinedOpening:
                unlinedOpening.Length = settings.GetValueOrDefault("Length", string.Empty);
                unlinedOpening.Width = settings.GetValueOrDefault("Width", string.Empty);
                break;
        }
    }
                
    protected override Result GetResult()
        => (DataContext as FlueOpening)?.GetResult() ?? new Result.Failure("Nothing selected");

    //----------------------------------------------------------------------------------------------

    private void FlueOpeningProfileSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Each change creates a new model with Activator, so values typed for the previous profile
        // are dropped. A selection that isn't a FlueOpeningProfile sets DataContext to null.
        FlueOpening? flueOpening = (FlueOpeningProfileSelector.SelectedItem as FlueOpeningProfile)?.ModelType is not null
            ? (FlueOpening)Activator.CreateInstance((FlueOpeningProfileSelector.SelectedItem as FlueOpeningProfile)!.ModelType)!
            : null;
        DataContext = flueOpening;
    }

    //==============================================================================================

    public class Settings : Dictionary<string, string>;
}

/// <summary>
/// Describes one selectable profile: its display and settings name, a WPF path shape drawn in the
/// selector, and the model type to create. Square and Unlined share the same 40×40 square path.
/// </summary>
public record FlueOpeningProfile(string Name, Geometry Geometry, Type ModelType)
{
    public static readonly FlueOpeningProfile Square = new("Square", Geometry.Parse("M0,0 L40,0 40,40 0,40 Z"), typeof(SquareFlueOpening));
    public static readonly FlueOpeningProfile Circle = new("Circle", Geometry.Parse("M20,0 A20,20 0 0 0 20,40 A20,20 0 0 0 20,0 Z"), typeof(CircleFlueOpening));
    public static readonly FlueOpeningProfile Rectangle = new("Rectangle", Geometry.Parse("M0,0 L60,0 60,40 0,40 Z"), typeof(RectangleFlueOpening));
    public static readonly FlueOpeningProfile Oval = new("Oval", Geometry.Parse("M20,0 A20,20 0 0 0 20,40 L50,40 A20,20 0 0 0 50,0 Z"), typeof(OvalFlueOpening));
    public static readonly FlueOpeningProfile Unlined = new("Unlined", Geometry.Parse("M0,0 L40,0 40,40 0,40 Z"), typeof(UnlinedFlueOpening));

    /// <summary>
    /// The order here is the order in which the selector lists the profiles.
    /// </summary>
    public static readonly FlueOpeningProfile[] All = [Square, Circle, Rectangle, Oval, Unlined];
}
