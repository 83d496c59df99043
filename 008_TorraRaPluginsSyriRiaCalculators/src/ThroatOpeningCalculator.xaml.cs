/*
 * Lets the user choose a throat opening shape and hands result building to a shape-specific model
 * held in DataContext. Each profile selection creates a fresh instance of that profile's model
 * type; the constructor restores an earlier selection and its entered values from a settings
 * dictionary keyed by property names.
 */
using System.Windows.Controls;
using static TorraRa.Core.Globals;

namespace TorraRa.Plugins.SyriRia.Calculators;

[Plugin("Throat Opening Calculator")]
public partial class ThroatOpeningCalculator : TextGenerator
{
    public ThroatOpeningCalculator (string settingsJSON)
    {
        InitializeComponent();

        UnitsLabel.Text = $"Current Units: {CurrentDimensionFormatter.Units.PluralValue}";

        ThroatOpeningProfileSelector.ItemsSource = ThroatOpeningProfile.All;

        Settings? settings = GetSettings<Settings>(settingsJSON);
        if (settings != null) {
            // Only a saved name that matches an entry in ThroatOpeningProfile.All restores
            // anything; otherwise the selector stays empty.
            if (settings.GetValueOrDefault(nameof(ThroatOpeningProfile)) is string prevSelectedProfileName) {
                ThroatOpeningProfile? selectedProfile = ThroatOpeningProfile.All.FirstOrDefault(profile => profile.Name == prevSelectedProfileName);
                if (selectedProfile is not null) {
                    ThroatOpeningProfileSelector.SelectedItem = selectedProfile;
                    // Relies on the SelectedItem assignment having already swapped DataContext to
                    // the new model through the selection handler; otherwise no case matches and
                    // the saved values are skipped.
                    switch (DataContext) {
                        case RectangleThroatOpening rectangleThroatOpening: {
                            // Absent keys yield an empty string, leaving that field blank.
                            rectangleThroatOpening.Length = settings.GetValueOrDefault(nameof(rectangleThroatOpening.Length), string.Empty);
                            rectangleThroatOpening.Depth = settings.GetValueOrDefault(nameof(rectangleThroatOpening.Depth), string.Empty);
                            break;
                        }

                        case TrapezoidThroatOpening trapezoidThroatOpening: {
                            trapezoidThroatOpening.Length1 = settings.GetValueOrDefault(nameof(trapezoidThroatOpening.Length1), string.Empty);
                            trapezoidThroatOpening.Length2 = settings.GetValueOrDefault(nameof(trapezoidThroatOpening.Length2), string.Empty);
                            trapezoidThroatOpening.Depth = settings.GetValueOrDefault(nameof(trapezoidThroatOpening.Depth), string.Empty);
                            break;
                        }
                    }
                }
            }
        }
    }

    protected override TextGenerator.Result GetResult()
    {
        if (DataContext is not ThroatOpening throatOpening) {
            return new TextGenerator.Result.Failure("No profile selected");
        }

        return throatOpening.GetResult();
    }

    private void ThroatOpeningProfileSelector_SelectionChanged (object sender, SelectionChangedEventArgs e)
    {
        // Values typed for an earlier profile are discarded; clearing the selection leaves
        // DataContext null, which GetResult reports as a failure.
        ThroatOpening? throatOpening = ThroatOpeningProfileSelector.SelectedItem is ThroatOpeningProfile profile
            ? (ThroatOpening?)Activator.CreateInstance(profile.ThroatOpeningType)
            : null;
        this.DataContext = throatOpening;
    }

    public class Settings : Dictionary<string, string> {}
}
