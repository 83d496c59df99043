/*
 * Computes a throat opening's cross-sectional area from text inputs and returns a formatted
 * sentence together with JSON holding those inputs. Choosing a profile in the selector makes the
 * control's DataContext a fresh object of that profile's type, and GetResult passes the work on to
 * that object. The constructor restores an earlier run by selecting the saved profile and then
 * copying the saved strings into whatever object DataContext then holds. That saved profile name
 * and the input names form the JSON keys that the trapezoid result writes and the constructor
 * reads back.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using Newtonsoft.Json;
using TorraRa.Core;
using Globals = TorraRa.Core.Globals;
using TorraRa.Plugins.Core;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class TrapezoidThroatOpening : ThroatOpening, IDataErrorInfo
{
    [ObservableProperty]
    private string length1 = "";

    [ObservableProperty]
    private string length2 = "";

    [ObservableProperty]
    private string depth = "";

    /// <summary>
    /// Gives WPF binding validation a message for each input; names not listed yield "", and a null
    /// from the validator is also turned into "".
    /// </summary>
    string IDataErrorInfo.this[string columnName] => columnName switch
    {
        nameof(Length1) => InputUtil.ValidateDouble(nameof(Length1), Length1),
        nameof(Length2) => InputUtil.ValidateDouble(nameof(Length2), Length2),
        nameof(Depth) => InputUtil.ValidateDouble(nameof(Depth), Depth),
        _ => "",
    } ?? "";

    string IDataErrorInfo.Error => "";

    public override TextGenerator.Result GetResult()
    {
        // A non-null error text ends the method with a Failure before any parsing, so the Parse
        // calls below depend on this check.
        if (this.GetErrorText() is { } error)
        {
            return new TextGenerator.Result.Failure(error);
        }

        double length1 = double.Parse(Length1);
        double length2 = double.Parse(Length2);
        double depth = double.Parse(Depth);
        // The area is the mean of the two parallel lengths times the depth: lengths 4 and 6 with
        // depth 3 give (4 + 6) / 2 × 3 = 15.
        double area = (length1 + length2) / 2.0 * depth;

        string length1Text = Globals.CurrentDimensionFormatter.Dimension(length1);
        string length2Text = Globals.CurrentDimensionFormatter.Dimension(length2);
        string depthText = Globals.CurrentDimensionFormatter.Dimension(depth);
        string areaText = Globals.CurrentDimensionFormatter.Area(area);
        string text = $"The throat opening is trapezoidal with lengths of {length1Text} and {length2Text}, a depth of {depthText} and a cross-sectional area of {areaText}.";
        // The raw input strings are saved, not the parsed numbers, so a restore puts back exactly
        // what was typed; the profile name is what the constructor matches to pick the profile
        // again.
        Dictionary<string, string> settings = new()
        {
            [nameof(ThroatOpeningProfile)] = ThroatOpeningProfile.Trapezoid.Name,
            [nameof(Length1)] = Length1,
            [nameof(Length2)] = Length2,
            [nameof(Depth)] = Depth,
        };
        string settingsJSON = JsonConvert.SerializeObject(settings);

        return new TextGenerator.Result.Success(text, TextGenerationMode.AppendToText, SettingsJSON: settingsJSON);
    }
}

[Plugin("Throat Opening Calculator")]
public partial class ThroatOpeningCalculator : TextGenerator
{
    public class Settings : Dictionary<string, string>
    {
    }

    public ThroatOpeningCalculator(string settingsJSON)
    {
        InitializeComponent();
        UnitsLabel.Text = $"Current Units: {Globals.CurrentDimensionFormatter.Units.PluralValue}";
        ThroatOpeningProfileSelector.ItemsSource = ThroatOpeningProfile.All;

        // If the settings are missing, have no profile key, or name an unknown profile, nothing is
        // restored and no profile is selected.
        if (GetSettings<Settings?>(settingsJSON) is { } settings &&
            settings.GetValueOrDefault(nameof(ThroatOpeningProfile)) is { } prevSelectedProfileName &&
            ThroatOpeningProfile.All.FirstOrDefault(profile => profile.Name == prevSelectedProfileName) is { } prevSelectedProfile)
        {
            ThroatOpeningProfileSelector.SelectedItem = prevSelectedProfile;

            // This switch depends on the selection change having already replaced DataContext with
            // an object of the selected type; missing keys become empty strings.
            switch (DataContext)
            {
                case RectangleThroatOpening rectangularThroatOpening:
                    rectangularThroatOpening.Length = settings.GetValueOrDefault(nameof(RectangleThroatOpening.Length), string.Empty);
                    rectangularThroatOpening.Depth = settings.GetValueOrDefault(nameof(RectangleThroatOpening.Depth), string.Empty);
                    break;

                case TrapezoidThroatOpening trapezoidalThroatOpening:
                    trapezoidalThroatOpening.Length1 = settings.GetValueOrDefault(nameof(TrapezoidThroatOpening.Length1), string.Empty);
                    trapezoidalThroatOpening.Length2 = settings.GetValueOrDefault(nameof(TrapezoidThroatOpening.Length2), string.Empty);
                    trapezoidalThroatOpening.Depth = settings.GetValueOrDefault(nameof(TrapezoidThroatOpening.Depth), string.Empty);
                    break;
            }
        }
    }

    /// <summary>
    /// With no profile chosen, DataContext is not a ThroatOpening, so the result is a Failure.
    /// </summary>
    protected override TextGenerator.Result GetResult() => DataContext is ThroatOpening throatOpening ? throatOpening.GetResult() : new TextGenerator.Result.Failure("No profile selected");

    private void ThroatOpeningProfileSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ThroatOpeningProfileSelector.SelectedItem is ThroatOpeningProfile profile)
        {
            // This needs the profile's type to have a parameterless constructor and to derive from
            // ThroatOpening; each selection makes a new object, so values typed under the old
            // profile are dropped.
            ThroatOpening throatOpening = (ThroatOpening)Activator.CreateInstance(profile.ThroatOpeningType)!;

            DataContext = throatOpening;
        }
        else
        {
            DataContext = null;
        }
    }
}

/// <summary>
/// Links each profile's display name and preview outline to the class that handles its inputs.
/// </summary>
public record ThroatOpeningProfile(string Name, Geometry Geometry, Type ThroatOpeningType)
{
    public static readonly ThroatOpeningProfile Rectangle = new("Rectangle", Geometry.Parse("M0,0 L60,0 60,40 0,40 Z"), typeof(RectangleThroatOpening));
    public static readonly ThroatOpeningProfile Trapezoid = new("Trapezoid", Geometry.Parse("M15,0 L65,0 80,40 0,40 Z"), typeof(TrapezoidThroatOpening));
    /// <summary>
    /// This array feeds the selector, and the constructor searches it by name when restoring.
    /// </summary>
    public static readonly ThroatOpeningProfile[] All = [Rectangle, Trapezoid];
}
