/*
 * Turns heights typed in feet and inches into a sentence giving the system height, either from a
 * height entered directly or as an overall measured height minus a firebox opening height. The
 * nested Settings object is the data context: WPF bindings read and write its string fields and
 * ask it for validation errors. A change of its mode drives UpdateUI, which swaps the visible
 * input areas and the graphic's colors. GetResult refuses until a mode is chosen and every field
 * of that mode validates. It then parses the strings, formats inches as feet and inches, and
 * returns the text with the settings serialized as JSON after the inactive mode's fields are
 * cleared.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

using CommunityToolkit.Mvvm.ComponentModel;

using BriroZo.Core;

using Newtonsoft.Json;

using TorraRa.Core;
using TorraRa.Plugins.Core;

namespace TorraRa.Plugins.SyriRia.Calculators;

[Plugin("System Height Calculator")]
public partial class SystemHeightCalculator : TextGenerator
{
    /// <summary>
    /// Settings come from the given JSON, or are new defaults when GetSettings yields null, and
    /// become the data context. UpdateUI runs once at the end so that a restored mode shows its
    /// inputs from the start.
    /// </summary>
    public SystemHeightCalculator(string settingsJSON)
    {
        // InitializeComponent must run first, because it creates the named areas, GraphicBorder
        // and the Resources that the lines below and UpdateUI read.
        InitializeComponent();

        _settings = GetSettings<Settings>(settingsJSON) ?? new();
        _settings.PropertyChanged += Settings_PropertyChanged;

        DataContext = _settings;

        SystemHeightBrush = (SolidColorBrush)Resources["SystemHeightBrush"];
        FireboxOpeningHeightBrush = (SolidColorBrush)Resources["FireboxOpeningHeightBrush"];
        OverallMeasuredHeightBrush = (SolidColorBrush)Resources["OverallMeasuredHeightBrush"];

        UpdateUI();
    }

    private void Settings_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only a mode change matters here: the view is switched and the inputs of the other mode
        // are emptied. Field edits also raise this event but match no case, so the assignments
        // made inside PrepForSerialization do not come back into this branch.
        switch (e.PropertyName)
        {
            case nameof(_settings.MeasurementMode):
                UpdateUI();
                _settings.PrepForSerialization();
                break;
        }
    }

    private Settings _settings { get; }
    private SolidColorBrush SystemHeightBrush { get; }
    private SolidColorBrush FireboxOpeningHeightBrush { get; }
    private SolidColorBrush OverallMeasuredHeightBrush { get; }

    /// <summary>
    /// Shows only the input areas the current mode needs and recolors the graphic to match it.
    /// </summary>
    private void UpdateUI()
    {
        var lightGrayBrush = Brushes.LightGray;

        switch (_settings.MeasurementMode)
        {
            case MeasurementMode.SystemHeight:
                SystemHeightArea.Visibility = System.Windows.Visibility.Visible;
                OverallMeasuredHeightArea.Visibility = System.Windows.Visibility.Collapsed;
                FireboxOpeningHeightArea.Visibility = System.Windows.Visibility.Collapsed;
                // Removing a key from GraphicBorder's resources lets lookups inside it fall back
                // to the same key higher up, such as the brush in this control's Resources. The
                // active dimension therefore keeps its own color, while the unused ones are
                // overridden with light gray.
                GraphicBorder.Resources.Remove("SystemHeightBrush");
                GraphicBorder.Resources["FireboxOpeningHeightBrush"] = lightGrayBrush;
                GraphicBorder.Resources["OverallMeasuredHeightBrush"] = lightGrayBrush;
                break;
            case MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight:
                SystemHeightArea.Visibility = System.Windows.Visibility.Collapsed;
                OverallMeasuredHeightArea.Visibility = System.Windows.Visibility.Visible;
                FireboxOpeningHeightArea.Visibility = System.Windows.Visibility.Visible;
                GraphicBorder.Resources["SystemHeightBrush"] = lightGrayBrush;
                GraphicBorder.Resources.Remove("FireboxOpeningHeightBrush");
                GraphicBorder.Resources.Remove("OverallMeasuredHeightBrush");
                break;
            // With no mode selected, every input area is hidden and no brush is overridden.
            case null:
                SystemHeightArea.Visibility = System.Windows.Visibility.Collapsed;
                OverallMeasuredHeightArea.Visibility = System.Windows.Visibility.Collapsed;
                FireboxOpeningHeightArea.Visibility = System.Windows.Visibility.Collapsed;
                GraphicBorder.Resources.Remove("SystemHeightBrush");
                GraphicBorder.Resources.Remove("FireboxOpeningHeightBrush");
                GraphicBorder.Resources.Remove("OverallMeasuredHeightBrush");
                break;
        }
    }

    /// <summary>
    /// Checks run in order: mode chosen, then field validation, then the mode-specific arithmetic,
    /// and only a full pass reaches the Success at the end.
    /// </summary>
    protected override Result GetResult()
    {
        if (_settings.MeasurementMode is not { } measurementMode)
        {
            return new Result.Failure("You must select a measurement mode.");
        }

        // Validation runs before any parsing below, and blank fields are read as "0" through
        // TrimToNull.
        if (_settings.GetErrorText() is { } errorText)
        {
            return new Result.Failure(errorText);
        }

        string? resultText = null;

        switch (_settings.MeasurementMode)
        {
            case MeasurementMode.SystemHeight:
                {
                    // Feet are parsed as a double and truncated. For example, "5" and "6.5" give 5
                    // * 12 + 6.5 = 66.5 inches, which InchesToFeetInches splits into 5 feet plus
                    // 6.5 formatted as inches.
                    var feet = (int)double.Parse(_settings.SystemHeightFeet.TrimToNull() ?? "0");
                    var inches = double.Parse(_settings.SystemHeightInches.TrimToNull() ?? "0");
                    var totalInches = feet * 12 + inches;

                    resultText = "The system height is " + InchesToFeetInches(totalInches) + ".";
                }
                break;
            case MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight:
                {
                    var overallMeasuredHeightFeet = (int)double.Parse(_settings.OverallMeasuredHeightFeet.TrimToNull() ?? "0");
                    var overallMeasuredHeightInches = double.Parse(_settings.OverallMeasuredHeightInches.TrimToNull() ?? "0");
                    var fireboxOpeningHeightInches = double.Parse(_settings.FireboxOpeningHeightInches.TrimToNull() ?? "0");

                    var overallMeasuredHeight = (overallMeasuredHeightFeet * 12) + overallMeasuredHeightInches;
                    // For example, 10 feet 0 inches overall and a 36-inch firebox give 120 - 36 =
                    // 84 inches, shown as 7 feet. A result of zero or less is rejected below.
                    var systemHeight = overallMeasuredHeight - fireboxOpeningHeightInches;

                    if (systemHeight <= 0)
                    {
                        return new Result.Failure("The overall measured height must be greater than the firebox opening height.");
                    }

                    var overallMeasuredHeightText = InchesToFeetInches(overallMeasuredHeight);
                    // The firebox height keeps the current dimension formatter's style and is not
                    // split into feet.
                    var fireboxOpeningHeightText = Globals.CurrentDimensionFormatter.Dimension(fireboxOpeningHeightInches);
                    var systemHeightText = InchesToFeetInches(systemHeight);

                    resultText = $"The system height is {systemHeightText}. The overall measured height is {overallMeasuredHeightText} and the firebox opening height is {fireboxOpeningHeightText}.";
                }
                break;
        }

        // The inactive mode's fields are emptied before serializing, so the saved JSON carries
        // only the chosen mode's values.
        _settings.PrepForSerialization();
        string? settingsJSON = GetSettingsJSON(_settings);
        return new Result.Success(resultText, TextGenerationMode.Append, primarySettingsJSON: settingsJSON);
    }

    /// <summary>
    /// Splits the total by truncating division and remainder. 30 gives 2 and 6; 8 gives 0 and 8, so
    /// only the inches formatter is used; 24 gives 2 and 0, so the inches part is dropped. The foot
    /// label is picked from the pluralizable string by the count.
    /// </summary>
    public string InchesToFeetInches(double totalInches)
    {
        int feet = (int)(totalInches / 12);
        double inches = totalInches % 12;

        if (feet == 0)
        {
            return DimensionFormatter.Inches.Dimension(inches);
        }

        PluralizableString footLabel = new("foot", "feet");
        string feetText = $"{feet} {footLabel.GetValueFromQuantity(feet)}";

        return inches == 0 ? feetText : $"{feetText} {DimensionFormatter.Inches.Dimension(inches)}";
    }

    public partial class Settings : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Null means no mode is chosen; GetResult then fails and UpdateUI hides every input.
        /// </summary>
        [ObservableProperty]
        private MeasurementMode? _measurementMode = null;

        /// <summary>
        /// Each feet/inches pair notifies for its partner, so editing one makes bindings re-query
        /// the other's validation. The "not specified" error depends on both values.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(SystemHeightInches))]
        private string _systemHeightFeet = "";

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(SystemHeightFeet))]
        private string _systemHeightInches = "";

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(OverallMeasuredHeightInches))]
        private string _overallMeasuredHeightFeet = "";

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(OverallMeasuredHeightFeet))]
        private string _overallMeasuredHeightInches = "";

        [ObservableProperty]
        private string _fireboxOpeningHeightInches = "";

        /// <summary>
        /// Returns the validation message for one bound property, or "" when it has none. Fields of
        /// the mode not in use, or of any mode while none is set, report no error, so hidden inputs
        /// stay unmarked.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (MeasurementMode == SystemHeightCalculator.MeasurementMode.SystemHeight && (columnName == nameof(SystemHeightFeet) || columnName == nameof(SystemHeightInches)))
                {
                    var systemHeightFeetResult = ParseUtil.ParseInteger(SystemHeightFeet, "System height in feet");
                    var systemHeightInchesResult = ParseUtil.ParseDouble(SystemHeightInches, "System height in inches");

                    // When both parts parse and both are zero, each field reports the same
                    // message. When a part fails, only that field shows its parse error, so a bad
                    // feet value does not mark the inches box.
                    if (systemHeightFeetResult is Result<int, string>.Success { Value: int systemHeightFeet }
                        && systemHeightInchesResult is Result<double, string>.Success { Value: double systemHeightInches })
                    {
                        if (systemHeightFeet == 0 && systemHeightInches == 0)
                        {
                            return "System height was not specified";
                        }
                    }
                    else if (columnName == nameof(SystemHeightFeet) && systemHeightFeetResult is Result<int, string>.Failure { Value: string failureText })
                    {
                        return failureText;
                    }
                    else if (columnName == nameof(SystemHeightInches) && systemHeightInchesResult is Result<double, string>.Failure { Value: string failureText2 })
                    {
                        return failureText2;
                    }
                }
                else if (MeasurementMode is SystemHeightCalculator.MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight)
                {
                    if (columnName == nameof(OverallMeasuredHeightFeet) || columnName == nameof(OverallMeasuredHeightInches))
                    {
                        var overallMeasuredHeightFeetResult = ParseUtil.ParseInteger(OverallMeasuredHeightFeet, "Overall measured height in feet");
                        var overallMeasuredHeightInchesResult = ParseUtil.ParseDouble(OverallMeasuredHeightInches, "Overall measured height in inches");

                        if (overallMeasuredHeightFeetResult is Result<int, string>.Success { Value: int overallMeasuredHeightFeet }
                            && overallMeasuredHeightInchesResult is Result<double, string>.Success { Value: double overallMeasuredHeightInches })
                        {
                            if (overallMeasuredHeightFeet == 0 && overallMeasuredHeightInches == 0)
                            {
                                return "Overall measured height was not specified";
                            }
                        }
                        else if (columnName == nameof(OverallMeasuredHeightFeet) && overallMeasuredHeightFeetResult is Result<int, string>.Failure { Value: string failureText })
                        {
                            return failureText;
                        }
                        else if (columnName == nameof(OverallMeasuredHeightInches) && overallMeasuredHeightInchesResult is Result<double, string>.Failure { Value: string failureText2 })
                        {
                            return failureText2;
                        }
                    }
                    else if (columnName == nameof(FireboxOpeningHeightInches))
                    {
                        // The firebox height is checked on its own, with NumericOptions.Positive.
                        if (ParseUtil.ParseDouble(FireboxOpeningHeightInches, "Firebox opening height in inches", NumericOptions.Positive) is Result<double, string>.Failure { Value: string failureText })
                        {
                            return failureText;
                        }
                    }
                }

                return "";
            }
        }

        string IDataErrorInfo.Error => "";

        /// <summary>
        /// An empty property name signals that every property changed, so WPF re-reads all bindings
        /// and re-runs this validation for each field when the mode switches.
        /// </summary>
        partial void OnMeasurementModeChanged(MeasurementMode? value)
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Empties the fields of every mode other than the current one, and clears all five fields
        /// when no mode is set. Each assignment raises its own change notifications.
        /// </summary>
        public void PrepForSerialization()
        {
            if (MeasurementMode != SystemHeightCalculator.MeasurementMode.SystemHeight)
            {
                SystemHeightFeet = "";
                SystemHeightInches = "";
            }

            if (MeasurementMode != SystemHeightCalculator.MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight)
            {
                OverallMeasuredHeightFeet = "";
                OverallMeasuredHeightInches = "";
                FireboxOpeningHeightInches = "";
            }
        }
    }

    public enum MeasurementMode
    {
        SystemHeight,
        OverallMeasuredHeightMinusFireboxOpeningHeight
    }
}
