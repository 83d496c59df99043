/*
 * Computes a system height in one of two ways: from a direct feet-and-inches entry, or as an
 * overall measured height minus a firebox opening height. The nested Settings object is the view's
 * DataContext. Its IDataErrorInfo indexer validates only the fields of the selected mode, and a
 * mode change raises a change for every property so bindings revalidate. The calculator watches
 * for mode changes to show the matching input areas, gray out the unused parts of the diagram and
 * clear the other mode's fields. GetResult checks the mode and errors, parses the inputs and
 * formats the height as feet and inches. It returns text that replaces the existing text, plus the
 * settings JSON.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using ObservableObject = CommunityToolkit.Mvvm.ComponentModel.ObservableObject;
using BriroZo.Core;
using Newtonsoft.Json;
using TorraRa.Core;
using Globals = TorraRa.Core.Globals;

namespace TorraRa.Plugins.SyriRia.Calculators;

[Plugin(
    "System Height Calculator"
)]
public partial class SystemHeightCalculator : TextGenerator
{

    // enums

    public enum MeasurementMode
    {
        SystemHeight,
        /// <summary>
        /// In this mode the height is derived by subtracting the firebox opening height from the
        /// overall measured height.
        /// </summary>
        OverallMeasuredHeightMinusFireboxOpeningHeight
    }

    // embedded classes

    public partial class Settings : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Null until a mode is picked. While it is null, UpdateUI hides every input area, the
        /// indexer reports no errors and GetResult fails.
        /// </summary>
        [ObservableProperty] private MeasurementMode? measurementMode;

        /// <summary>
        /// Each feet field notifies its inches partner, and the inches field notifies the feet
        /// field in turn. Either edit therefore makes WPF re-query the errors of both, because the
        /// not-specified check depends on both values.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(SystemHeightInches))]
        private string systemHeightFeet = "";

        [ObservableProperty, NotifyPropertyChangedFor(nameof(SystemHeightFeet))]
        private string systemHeightInches = "";

        [ObservableProperty, NotifyPropertyChangedFor(nameof(OverallMeasuredHeightInches))]
        private string overallMeasuredHeightFeet = "";

        [ObservableProperty, NotifyPropertyChangedFor(nameof(OverallMeasuredHeightFeet))]
        private string overallMeasuredHeightInches = "";
        
        /// <summary>
        /// A single inches value with no feet part. Its validation uses only AllowEmpty, without
        /// NonNegative.
        /// </summary>
        [ObservableProperty]
        private string fireboxOpeningHeightInches = "";

        partial void OnMeasurementModeChanged( MeasurementMode? value )
        {
            // An empty property name signals that all properties changed, so bindings re-read
            // every field and its error under the new mode.
            OnPropertyChanged(string.Empty);
        }

        string IDataErrorInfo.this[ string columnName ]
        {
            get
            {
                // Only columns belonging to the current mode can get an error. Any other column,
                // or a null mode, falls through to the empty string at the end.
                if( this.MeasurementMode == Calculators.SystemHeightCalculator.MeasurementMode.SystemHeight )
                {
                    if( columnName == nameof(SystemHeightFeet) || columnName == nameof(SystemHeightInches) )
                    {
                        var feetResult = ParseUtil.ParseInteger(
                            SystemHeightFeet,
                            "System height in feet",
                            NumericOptions.NonNegative | NumericOptions.AllowEmpty
                        );
                        
                        var inchesResult = ParseUtil.ParseDouble(
                            SystemHeightInches,
                            "System height in inches",
                            NumericOptions.NonNegative | NumericOptions.AllowEmpty
                        );

                        // When both parts parse, both fields report the same result. For example,
                        // "0" and "0" give the not-specified message on each field, while "0" and
                        // "6" give no error.
                        if( feetResult is Result<int, string>.Success feetSuccess && inchesResult is Result<double, string>.Success inchesSuccess )
                        {
                            int feet = feetSuccess.Value;
                            double inches = inchesSuccess.Value;

                            return feet == 0 && inches == 0
                                ? "System height was not specified"
                                : "";
                        }

                        // If parsing failed, each field reports only its own failure. A field that
                        // parsed while its partner failed gets no error.
                        if( columnName == nameof(SystemHeightFeet) && feetResult is Result<int,string>.Failure feetFailure )
                            return feetFailure.Value;
                        
                        if( columnName == nameof(SystemHeightInches) && inchesResult is Result<double, string>.Failure inchesFailure )
                            return inchesFailure.Value;
                    }
                }
                else
                {
                    if( this.MeasurementMode == Calculators.SystemHeightCalculator.MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight )
                    {
                        if( columnName == nameof(OverallMeasuredHeightFeet) || columnName == nameof(OverallMeasuredHeightInches) )
                        {
                            var feetResult = ParseUtil.ParseInteger(
                                OverallMeasuredHeightFeet,
                                "Overall measured height in feet",
                                NumericOptions.NonNegative | NumericOptions.AllowEmpty
                            );
                            
                            var inchesResult = ParseUtil.ParseDouble(
                                OverallMeasuredHeightInches,
                                "Overall measured height in inches",
                                NumericOptions.NonNegative | NumericOptions.AllowEmpty
                            );

                            if( feetResult is Result<int, string>.Success feetSuccess && inchesResult is Result<double, string>.Success inchesSuccess )
                            {
                                int feet = feetSuccess.Value;
                                double inches = inchesSuccess.Value;

                                return feet == 0 && inches == 0
                                    ? "Overall measured height was not specified"
                                    : "";
                            }

                            if( columnName == nameof(OverallMeasuredHeightFeet) && feetResult is Result<int,string>.Failure feetFailure )
                                return feetFailure.Value;
                            
                            if( columnName == nameof(OverallMeasuredHeightInches) && inchesResult is Result<double, string>.Failure inchesFailure )
                                return inchesFailure.Value;
                        }
                        else
                        {
                            // This branch is reached for any column other than the two overall
                            // height fields, but only FireboxOpeningHeightInches is checked here.
                            if( columnName == nameof(FireboxOpeningHeightInches) )
                            {
                                var inchesResult = ParseUtil.ParseDouble(
                                    FireboxOpeningHeightInches,
                                    "Firebox opening height in inches",
                                    NumericOptions.AllowEmpty
                                );
                                
                                if( inchesResult is Result<double, string>.Failure failure )
                                    return failure.Value;
                            }
                        }
                    }
                }
                return "";
            }
        }

        string IDataErrorInfo.Error => "";

        /// <summary>
        /// Blanks the fields of whichever mode is not selected, and a null mode clears both sets.
        /// It is called on each mode change and again just before GetResult serializes the
        /// settings.
        /// </summary>
        public void PrepForSerialization()
        {
            if( MeasurementMode != Calculators.SystemHeightCalculator.MeasurementMode.SystemHeight )
            {
                SystemHeightFeet = "";
                SystemHeightInches = "";
            }
            
            if( MeasurementMode != Calculators.SystemHeightCalculator.MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight )
            {
                OverallMeasuredHeightFeet = "";
                OverallMeasuredHeightInches = "";
                FireboxOpeningHeightInches = "";
            }
        }
    }


    // ctor

    public SystemHeightCalculator( string settingsJSON )
    {
        // InitializeComponent must run first, because the named elements and the Resources used
        // below only exist after it.
        InitializeComponent();
        
        // Restores saved settings from the JSON, or starts with empty settings when GetSettings
        // returns null.
        _settings = this.GetSettings<Settings>(settingsJSON) ?? new Settings();
        _settings.PropertyChanged += this.Settings_PropertyChanged;
        DataContext = _settings;
        
        this.SystemHeightBrush = (SolidColorBrush)Resources["SystemHeightBrush"];
        this.FireboxOpeningHeightBrush = (SolidColorBrush)Resources["FireboxOpeningHeightBrush"];
        this.OverallMeasuredHeightBrush = (SolidColorBrush)Resources["OverallMeasuredHeightBrush"];
        
        // Applies the visibility and brush state for the restored mode, since no change event
        // fires for the initial value.
        UpdateUI();
    }

    private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a mode change affects the layout. Clearing the fields then raises changes for other
        // property names, which this handler ignores.
        if( e.PropertyName == nameof(Settings.MeasurementMode) )
        {
            UpdateUI();
            _settings.PrepForSerialization();
        }
    }
    
    private Settings _settings { get; }

    private SolidColorBrush SystemHeightBrush { get; }
    private SolidColorBrush FireboxOpeningHeightBrush { get; }
    private SolidColorBrush OverallMeasuredHeightBrush { get; }

    private void UpdateUI()
    {
        var grayedOutBrush = Brushes.LightGray;
        
        // Removing a key from GraphicBorder.Resources lets lookups inside it reach the colored
        // brush of the same key defined higher up. Assigning LightGray overrides that brush
        // locally, graying out the parts of the diagram the mode does not use.
        switch( this._settings.MeasurementMode )
        {
            // With no mode, all input areas are hidden and all three diagram brushes keep their
            // colors.
            case null:
                this.SystemHeightArea.Visibility = Visibility.Collapsed;
                this.OverallMeasuredHeightArea.Visibility = Visibility.Collapsed;
                this.FireboxOpeningHeightArea.Visibility = Visibility.Collapsed;
                GraphicBorder.Resources.Remove("SystemHeightBrush");
                GraphicBorder.Resources.Remove("FireboxOpeningHeightBrush");
                GraphicBorder.Resources.Remove("OverallMeasuredHeightBrush");
                break;
            
            case MeasurementMode.SystemHeight:
                this.SystemHeightArea.Visibility = Visibility.Visible;
                this.OverallMeasuredHeightArea.Visibility = Visibility.Collapsed;
                this.FireboxOpeningHeightArea.Visibility = Visibility.Collapsed;
                GraphicBorder.Resources.Remove("SystemHeightBrush");
                GraphicBorder.Resources["FireboxOpeningHeightBrush"] = grayedOutBrush;
                GraphicBorder.Resources["OverallMeasuredHeightBrush"] = grayedOutBrush;
                break;

            case MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight:
                this.SystemHeightArea.Visibility = Visibility.Collapsed;
                this.OverallMeasuredHeightArea.Visibility = Visibility.Visible;
                this.FireboxOpeningHeightArea.Visibility = Visibility.Visible;
                GraphicBorder.Resources["SystemHeightBrush"] = grayedOutBrush;
                GraphicBorder.Resources.Remove("FireboxOpeningHeightBrush");
                GraphicBorder.Resources.Remove("OverallMeasuredHeightBrush");
                break;
        }
    }

    protected override Result GetResult()
    {

        // The mode is checked before the errors because the indexer reports nothing while the mode
        // is null.
        if( !_settings.MeasurementMode.HasValue )
        {
            return new Result.Failure("You must select a measurement mode.");
        }

        var settingsErrorText = _settings.GetErrorText();
        if( settingsErrorText != null )
        {
            return new Result.Failure(settingsErrorText);
        }

        string? generatedText = null;
        
        switch( this._settings.MeasurementMode )
        {

            case MeasurementMode.SystemHeight:
                // A null from TrimToNull is replaced with "0". The feet text is parsed as a double
                // and truncated to an int. For example, 5 feet and 6 inches give 5 * 12 + 6 = 66
                // inches.
                int systemHeightFeet    = (int)double.Parse(this._settings.SystemHeightFeet.TrimToNull() ?? "0");
                double systemHeightInches = double.Parse(this._settings.SystemHeightInches.TrimToNull() ?? "0");
                double systemHeightValue = (systemHeightFeet * 12) + systemHeightInches;
                generatedText = $"The system height is {InchesToFeetInches(systemHeightValue)}.";
                break;

            case MeasurementMode.OverallMeasuredHeightMinusFireboxOpeningHeight:
                int overallHeightFeet = (int)double.Parse(this._settings.OverallMeasuredHeightFeet.TrimToNull() ?? "0");
                double overallHeightInches = double.Parse(this._settings.OverallMeasuredHeightInches.TrimToNull() ?? "0");
                double fireboxOpeningHeightInches = double.Parse(this._settings.FireboxOpeningHeightInches.TrimToNull() ?? "0");
                double overallHeightTotalInches = (overallHeightFeet * 12) + overallHeightInches;
                // Example: 7 feet 2 inches is 86 inches, and minus a firebox of 30 inches gives
                // 56. InchesToFeetInches turns that into 4 feet plus 8 inches.
                double systemHeightInchesCalculated = overallHeightTotalInches - fireboxOpeningHeightInches;
                // A result of zero or below is rejected here rather than by the indexer, since it
                // depends on both inputs together.
                if( systemHeightInchesCalculated <= 0 )
                {
                    return new Result.Failure("The overall measured height must be greater than the firebox opening height.");
                }

                string overallMeasuredHeightText = InchesToFeetInches(overallHeightTotalInches);
                // The firebox height uses the current dimension formatter, not the feet-and-inches
                // conversion used for the other two heights.
                string fireboxOpeningHeightText = Globals.CurrentDimensionFormatter.Dimension(fireboxOpeningHeightInches);
                string systemHeightText = InchesToFeetInches(systemHeightInchesCalculated);
                generatedText = $"The system height is {systemHeightText}. The overall measured height is {overallMeasuredHeightText} and the firebox opening height is {fireboxOpeningHeightText}.";
                break;
            
            default:
                return new Result.Failure($"Unsupported measurement mode '{this._settings.MeasurementMode}'.");
        }

        // Keep only what's relevant for the selected mode so stale inputs don't persist in the snippet JSON
        _settings.PrepForSerialization();
        var json = this.GetSettingsJSON(this._settings);

        // Unlike the throat opening result, this one uses ReplaceAll rather than AppendToText.
        return new Result.Success(
            GeneratedText:      generatedText,
            TextGenerationMode: TextGenerationMode.ReplaceAll,
            WarningText:        null,
            SettingsJSON: json
        );
    }

    /// <summary>
    /// Splits a total into whole feet and leftover inches. For example, 66 gives 5 feet and 6
    /// inches, with the inches part rendered by the inches formatter. Totals under 12 return only
    /// the inches text, and exact multiples such as 60 return only the feet text.
    /// </summary>
    public string InchesToFeetInches(double totalInches)
    {
        int feet = (int)(totalInches / 12);        // Whole feet
        double remainingInches = totalInches % 12; // Leftover inches
        
        if( feet == 0 )
            return BriroZo.Core.DimensionFormatter.Inches.Dimension(remainingInches);

        var footPluralizable = new PluralizableString("foot", "feet");
        string feetText = $"{feet} {footPluralizable.GetValue(feet, false)}";

        return remainingInches == 0
            ? feetText
            : $"{feetText} {BriroZo.Core.DimensionFormatter.Inches.Dimension(remainingInches)}";
    }
}
