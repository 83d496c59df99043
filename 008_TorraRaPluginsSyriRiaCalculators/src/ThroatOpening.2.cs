/*
 * Models a throat opening as a shape whose subclasses validate their own dimension strings and
 * build a result sentence plus settings JSON. The rectangular form reports an error per field
 * through IDataErrorInfo and, once both fields pass, computes its cross-sectional area as length
 * times depth.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using CommunityToolkit.Mvvm.ComponentModel;

using Newtonsoft.Json;

using TorraRa.Core;
using TorraRa.Plugins.Core;

using static BriroZo.Core.ParseUtil;

namespace TorraRa.Plugins.SyriRia.Calculators;

public abstract class ThroatOpening : ObservableObject
{
    public abstract TextGenerator.Result GetResult();
}

public sealed partial class RectangleThroatOpening : ThroatOpening, IDataErrorInfo
{
    [ObservableProperty]
    private string _length = "";

    [ObservableProperty]
    private string _depth = "";

    string IDataErrorInfo.this[string columnName]
    {
        get
        {
            // Both dimensions must be numbers other than zero. A null from ValidateDouble and any
            // unknown column both become "", meaning no error.
            return columnName switch
            {
                nameof(Length) => InputUtil.ValidateDouble(nameof(Length), Length, allowZero: false),
                nameof(Depth) => InputUtil.ValidateDouble(nameof(Depth), Depth, allowZero: false),
                _ => "",
            } ?? "";
        }
    }

    string IDataErrorInfo.Error => "";

    public override TextGenerator.Result GetResult()
    {
        // Validation runs before parsing, so invalid input yields a Failure with the error text
        // and never reaches double.Parse.
        if ((this as IDataErrorInfo).GetErrorText() is { } errorText)
        {
            return new TextGenerator.Result.Failure(errorText);
        }

        var length = double.Parse(Length);
        var depth = double.Parse(Depth);
        // For example, a length of 10 and a depth of 8 give an area of 80, which the current
        // formatter renders as an area.
        var area = length * depth;

        var formattedLength = Globals.CurrentDimensionFormatter.Dimension(length);
        var formattedDepth = Globals.CurrentDimensionFormatter.Dimension(depth);
        var formattedArea = Globals.CurrentDimensionFormatter.Area(area);

        string resultText = $"The throat opening is rectangular with a length of {formattedLength}, a depth of {formattedDepth} and a cross-sectional area of {formattedArea}.";

        // The saved settings keep the raw strings as typed, keyed by property name, and the
        // profile name records which shape the JSON describes.
        var dictionary = new Dictionary<string, string>
        {
            [nameof(ThroatOpeningProfile)] = ThroatOpeningProfile.Rectangle.Name,
            [nameof(Length)] = Length,
            [nameof(Depth)] = Depth
        };

        string primarySettingsJSON = JsonConvert.SerializeObject(dictionary);

        return new TextGenerator.Result.Success(resultText, TextGenerationMode.Append, primarySettingsJSON: primarySettingsJSON);
    }
}
