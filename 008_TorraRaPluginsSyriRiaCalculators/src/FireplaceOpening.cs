using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using TorraRa.Core;
using static BriroZo.Wpf.CommandBindingCollectionExtensions;

namespace TorraRa.Plugins.SyriRia.Calculators
{
    /// <summary>
    /// A rectangular fireplace opening.
    /// </summary>
    public partial class FireplaceOpening : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Gets or sets the name of this fireplace opening.
        /// </summary>
        [ObservableProperty]
        public partial string Name { get; set; } = "";

        /// <summary>
        /// Gets or sets the width of this fireplace opening.
        /// </summary>
        [ObservableProperty]
        public partial string Width { get; set; } = "";

        /// <summary>
        /// Gets or sets the height of this fireplace opening.
        /// </summary>
        [ObservableProperty]
        public partial string Height { get; set; } = "";

        /// <summary>
        /// Initializes a <see cref="FireplaceOpening"/>.
        /// </summary>
        public FireplaceOpening() { }

        /// <summary>
        /// The names of the four presets.
        /// </summary>
        public static readonly string[] PresetNames = [
            "Front",
            "Left Side",
            "Right Side",
            "Rear",
        ];

        #region Interface IDataErrorInfo

        /// <summary>
        /// A null from a validator and any unknown column both become "", which WPF binding treats
        /// as no error.
        /// </summary>
        string? IDataErrorInfo.this[string columnName] => columnName switch
        {
            nameof(Name) => InputUtil.ValidateString(nameof(Name), Name),
            nameof(Width) => InputUtil.ValidateDouble(nameof(Width), Width),
            nameof(Height) => InputUtil.ValidateDouble(nameof(Height), Height),
            _ => "",
        } ?? "";

        string? IDataErrorInfo.Error => "";

        #endregion Interface IDataErrorInfo
    }

    /// <summary>
    /// An <see cref="ObservableCollection{FireplaceOpening}"/>.
    /// </summary>
    /// <param name="initialOpenings">
    /// The initial values for the collection.  Defaults to an empty collection.
    /// </param>
    public class FireplaceOpeningsCollection(
        IEnumerable<FireplaceOpening>? initialOpenings = null
    ) : System.Collections.ObjectModel.ObservableCollection<FireplaceOpening>(initialOpenings ?? [])
    {
        /// <summary>
        /// Gets an initialized <see cref="FireplaceOpeningsCollection"/>.
        /// </summary>
        public static FireplaceOpeningsCollection GetInitialized() => new([
            new() { Name = FireplaceOpening.PresetNames.First() },
        ]);

        /// <summary>
        /// Returns error description, or <see langword="null"/> if validation succeeds.
        /// </summary>
        public string? ErrorText
        {
            get
            {
                // Groups on the raw Name, so names that differ only in case or surrounding spaces
                // count as distinct, even though the report prints the trimmed name.
                List<string> errors = this
                    .GroupBy(opening => opening.Name)
                    .Where(group => group.Count() > 1)
                    .Select(group => $"The name {group.Key} is used {group.Count()} times")
                    .ToList();
                // Field validation errors:
                errors.AddMany(this.SelectMany(x => x.GetErrors()).Distinct());
                // Null, rather than an empty string, signals that there are no errors. GetResult
                // depends on that null to decide whether to proceed.
                return errors.Join("\n").TrimToNull();
            }
        }
    }

    /// <summary>
    /// Generates the formatted text that describes the specified fireplace opening and flue
    /// dimensions.
    /// </summary>
    [Plugin("Fireplace Opening Calculator")]
    public partial class FireplaceOpeningCalculator : TextGenerator
    {
        private FireplaceOpeningsCollection _openings;

        /// <summary>
        /// Initializes a <see cref="FireplaceOpeningCalculator"/>.
        /// </summary>
        /// <param name="settingsJSON">
        /// A previously generated JSON string to provide initial values.
        /// </param>
        public FireplaceOpeningCalculator(string? settingsJSON) : base()
        {
            // Must run before UnitsLabel is touched, because that element is created from the
            // XAML.
            InitializeComponent();
            InitializeCommands();
            UnitsLabel.Text = "Current Units: " + Globals.CurrentDimensionFormatter.Units.PluralValue;
            // Falls back to a single "Front" opening when there are no saved settings or they
            // yield null. The field is set directly, so no change notification is raised during
            // construction.
            _openings = GetSettings<FireplaceOpeningsCollection>(settingsJSON)
                ?? FireplaceOpeningsCollection.GetInitialized();
        }

        private void InitializeCommands() => CommandBindings
            .Add(ApplicationCommands.New, AddOpening_Executed)
            .Add(ApplicationCommands.Delete, DeleteOpening_Executed);

        private void AddOpening_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Openings.Add(new());
        }

        private void DeleteOpening_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // Deleting the last opening never leaves the list empty. It swaps in a fresh
            // collection with the first preset name, so the setter raises a change notification.
            if (Openings.Count > 1)
            {
                // A command parameter that isn't a FireplaceOpening removes nothing.
                if (e.Parameter is FireplaceOpening openingToRemove)
                {
                    Openings.Remove(openingToRemove);
                }
            }
            else
            {
                Openings = FireplaceOpeningsCollection.GetInitialized();
            }
        }

        /// <summary>
        /// The collection of fireplace openings.
        /// </summary>
        public FireplaceOpeningsCollection Openings
        {
            get => _openings;
            set
            {
                // The comparison is by reference: assigning the same collection instance raises no
                // notification.
                if (_openings == value) return;
                _openings = value;
                OnPropertyChanged(nameof(Openings));
            }
        }

        /// <inheritdoc />
        /// <remarks>
        /// This supplemental text reports the cross-sectional area of the fireplace opening.
        /// </remarks>
        protected override Result GetResult()
        {
            // Validation must come first. The double.Parse calls below rely on ErrorText having
            // already accepted every Width and Height.
            if (Openings.ErrorText is string openingsErrorText)
            {
                return new Result.Failure(openingsErrorText);
            }
            StringBuilder result = new();
            double totalArea = 0;
            bool multipleOpenings = Openings.Count > 1;
            foreach (var (_, opening) in Openings.Enumerated())
            {
                string name = opening.Name.Trim();
                double width = double.Parse(opening.Width);
                double height = double.Parse(opening.Height);
                double area = width * height;
                totalArea += area;
                string w = Globals.CurrentDimensionFormatter.Dimension(width);
                string h = Globals.CurrentDimensionFormatter.Dimension(height);
                string areaText = Globals.CurrentDimensionFormatter.Area(area);
                // With several openings, each sentence begins with two spaces so it follows the
                // summary sentence inserted later.
                string openingText = multipleOpenings
                    ? $"  The {name} opening is {w} wide by {h} high with a cross-sectional " +
                        $"area of {areaText}."
                    : $"The {name} fireplace opening is {w} wide by {h} high with a " +
                        $"cross-sectional area of {areaText}.";
                result.Append(openingText);
            }
            string combinedText = Globals.CurrentDimensionFormatter.Area(totalArea);
            if (multipleOpenings)
            {
                // The summary goes in front only after the loop, because the total is known only
                // then. For example, 30×24 plus 12×24 gives a combined 1008.
                result.Insert(0,
                    $"There are {Openings.Count.AsWords()} fireplace " +
                    $"openings with a combined cross-sectional area of {combinedText}."
                );
            }
            string resultString = result.ToString();
            // Saves the strings as entered, not the parsed numbers.
            string settingsJSON = GetSettingsJSON(Openings);
            return new Result.Success(
                resultString,
                TextGenerationMode.ReplaceSelection,
                SettingsJSON: settingsJSON
            );
        }
    }

    /// <summary>
    /// Abstract class that describes a (lined) flue opening.
    /// </summary>
    public abstract class FlueOpening : ObservableObject, IDataErrorInfo
    {
        /// <inheritdoc />
        public abstract string? this[string columnName] { get; }

        /// <inheritdoc />
        public abstract string? Error { get; }

        #region Method GetResult

        /// <summary>
        /// Gets the output text for this flue opening with the specified dimensions, or
        /// an error text if dimensions are invalid.
        /// </summary>
        public abstract TextGenerator.Result GetResult();

        #endregion Method GetResult

        /// <summary>
        /// Gets the validation error text, or <see langword="null"/> if the flue opening is
        /// valid.
        /// </summary>
        public string? ErrorText => this.GetErrors().Distinct().Join("\n").TrimToNull();

        /// <summary>
        /// Gets the effective area for rectangular flue openings with specified side dimensions.
        /// </summary>
        protected double GetEffectiveArea(double sideA, double sideB)
        {
            (double width, double length) = (sideA < sideB) ? (sideB, sideA) : (sideA, sideB);
            // Caps the long side at twice the short side, so a flue's effective area stops growing
            // once its aspect ratio passes 2-to-1. For example, 8 by 20 is treated as 8 by 16.
            if (width > 2 * length) width = 2 * length;
            // Models the flue as a circle whose diameter is the short side, plus a rectangle of
            // short side by (long side minus short side). For 8 by 16 this gives 8·8 + π·4² ≈
            // 114.27. A square always reduces to the circle alone.
            double effectiveArea = (width - length) * length + Math.PI * Math.Pow(length / 2, 2);
            return effectiveArea;
        }

        /// <summary>
        /// Returns a warning string if the rectangular opening with specified side lengths has
        /// an aspect warning, or <see langword="null"/> if there is no warning. 
        /// </summary>
        protected string? GetAspectRatioWarning(double sideA, double sideB)
        {
            (double width, double length) = (sideA < sideB) ? (sideB, sideA) : (sideA, sideB);
            double aspectRatio = width / length;
            // A ratio of exactly 2 already produces the warning; only ratios below 2 return null.
            if (aspectRatio < 2) return null;
            string aspectRatioText = Globals.CurrentDimensionFormatter.AspectRatio(aspectRatio);
            return $"Warning: The flue's opening has an aspect ratio of {aspectRatioText}. " +
                "Aspect ratios of 2-to-1 or greater reduce the effective flue area.";
        }
    }

    /// <summary>
    /// Describes a square flue opening.
    /// </summary>
    public sealed partial class SquareFlueOpening : FlueOpening, IDataErrorInfo
    {
        /// <inheritdoc />
        public override string? this[string columnName] => columnName switch
        {
            nameof(Side) => InputUtil.ValidateDouble("Length/Width", Side),
            _ => "",
        } ?? "";

        /// <inheritdoc />
        public override string? Error => "";

        /// <summary>
        /// Gets or sets the length/width of a square flue opening.
        /// </summary>
        [ObservableProperty]
        public partial string Side { get; set; } = "";

        /// <inheritdoc />
        public override TextGenerator.Result GetResult()
        {
            if (ErrorText is string error) return new TextGenerator.Result.Failure(error);
            double side = double.Parse(Side);
            double area = side * side;
            // Equal sides leave only the circle, π·side²/4. A side of 8 gives about 50.27 against
            // a raw area of 64.
            double effectiveArea = GetEffectiveArea(side, side);
            string sideText = Globals.CurrentDimensionFormatter.Dimension(side);
            string areaText = Globals.CurrentDimensionFormatter.Area(area);
            string effectiveAreaText = Globals.CurrentDimensionFormatter.Area(effectiveArea);
            string result =
                $"The lined flue has a square opening with {sideText} per side. It has a " +
                $"cross-sectional area of {areaText} with an effective flue area of " +
                $"{effectiveAreaText}.";
            // Stores the profile name alongside the unparsed Side text.
            string settingsJSON = JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                ["FlueOpeningProfile"] = FlueOpeningProfile.Square.Name,
                ["Side"] = Side,
            });
            return new TextGenerator.Result.Success(
                result,
                TextGenerationMode.ReplaceSelection,
                SettingsJSON: settingsJSON
            );
        }
    }
}
