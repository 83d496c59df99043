/*
 * Computes the cross-sectional area of a rectangular throat opening from two text inputs, length
 * and depth. The IDataErrorInfo indexer validates each input, and GetResult checks for errors
 * before it parses anything. It then multiplies the two values and formats all three numbers with
 * the current dimension formatter. The result is text to append, plus a JSON dictionary of the
 * profile name and the raw inputs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using TorraRa.Core;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class RectangleThroatOpening : ThroatOpening, IDataErrorInfo
{
    [ObservableProperty] private string length = "";
    [ObservableProperty] private string depth = "";

    string IDataErrorInfo.this[ string columnName ]
    {
        get
        {
            // A null result from ValidateDouble becomes an empty string, which IDataErrorInfo
            // treats as no error. Unknown columns also give an empty string.
            return columnName switch
            {
                nameof(Length) => InputUtil.ValidateDouble( nameof(Length), Length, false ),
                nameof(Depth)  => InputUtil.ValidateDouble( nameof(Depth), Depth, false ),
                _              => "",
            } ?? "";
        }
    }

    string IDataErrorInfo.Error => "";

    public override TextGenerator.Result GetResult()
    {
        string? errorText = this.GetErrorText();
        if( errorText != null )
        {
            return new TextGenerator.Result.Failure(errorText);
        }

        // Parsing comes after the error check, so it only sees text the indexer accepted. For
        // example, length 4 and depth 3 give an area of 12.
        var length = double.Parse(this.Length);
        var depth = double.Parse(this.Depth);

        double area = length * depth;

        string lengthText = Globals.CurrentDimensionFormatter.Dimension(length);
        string depthText = Globals.CurrentDimensionFormatter.Dimension(depth);
        string areaText = Globals.CurrentDimensionFormatter.Area(area);

        string resultText = $"The throat opening is rectangular with a length of {lengthText}, a depth of {depthText} and a cross-sectional area of {areaText}.";
        // The JSON stores the raw input strings, not the parsed numbers, together with the profile
        // name.
        string settingsJSON = Newtonsoft.Json.JsonConvert.SerializeObject( new Dictionary<string, string>
        {
            ["ThroatOpeningProfile"] = ThroatOpeningProfile.Rectangle.Name,
            ["Length"] = Length,
            ["Depth"] = Depth
        } );

        return new TextGenerator.Result.Success(
            GeneratedText:      resultText,
            TextGenerationMode: TextGenerationMode.AppendToText,
            WarningText:        null,
            SettingsJSON: settingsJSON);
    }
}
