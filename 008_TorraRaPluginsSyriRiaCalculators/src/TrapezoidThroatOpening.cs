/*
 * Models a trapezoidal throat opening whose two lengths and depth are edited as text and validated
 * per property through IDataErrorInfo. GetResult fails while any error text exists; otherwise it
 * computes the area, formats a sentence in the current units and returns it with JSON settings
 * that the calculator constructor can read back.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using static TorraRa.Core.Globals;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class TrapezoidThroatOpening : ThroatOpening, IDataErrorInfo
{
    [ObservableProperty]
    public partial string Length1 { get; set; } = "";

    [ObservableProperty]
    public partial string Length2 { get; set; } = "";

    [ObservableProperty]
    public partial string Depth { get; set; } = "";

    string IDataErrorInfo.this [string columnName]
    {
        get
        {
            // Unknown property names and null validator results both map to an empty string, which
            // IDataErrorInfo treats as no error.
            return (columnName switch
            {
                nameof(Length1) => InputUtil.ValidateDouble(nameof(Length1), Length1),
                nameof(Length2) => InputUtil.ValidateDouble(nameof(Length2), Length2),
                nameof(Depth) => InputUtil.ValidateDouble(nameof(Depth), Depth),
                _ => "",
            }) ?? "";
        }
    }

    string IDataErrorInfo.Error
    {
        get { return ""; }
    }

    public override TextGenerator.Result GetResult()
    {
        if (((IDataErrorInfo)this).GetErrorText() is string errorText) {
            return new TextGenerator.Result.Failure(errorText);
        }

        double length1 = double.Parse(Length1);
        double length2 = double.Parse(Length2);
        double depth = double.Parse(Depth);
        // Mean of the parallel sides times depth: lengths 50 and 80 with depth 40 give ((50 + 80)
        // / 2) × 40 = 2600.
        double area = ((length1 + length2) / 2.0) * depth;

        string formattedLength1 = CurrentDimensionFormatter.Dimension(length1);
        string formattedLength2 = CurrentDimensionFormatter.Dimension(length2);
        string formattedDepth = CurrentDimensionFormatter.Dimension(depth);
        string formattedArea = CurrentDimensionFormatter.Area(area);

        string text = $"The throat opening is trapezoidal with lengths of {formattedLength1} and {formattedLength2}, a depth of {formattedDepth} and a cross-sectional area of {formattedArea}.";

        // Keys match those the calculator constructor reads; raw input strings are saved so fields
        // reappear exactly as typed.
        Dictionary<string, string> settings = new Dictionary<string, string>() {
            { nameof(ThroatOpeningProfile), ThroatOpeningProfile.Trapezoid.Name },
            { nameof(Length1), Length1 },
            { nameof(Length2), Length2 },
            { nameof(Depth), Depth },
        };
        string settingsJSON = JsonConvert.SerializeObject(settings);

        return new TextGenerator.Result.Success(text, settingsJSON: settingsJSON);
    }
}
