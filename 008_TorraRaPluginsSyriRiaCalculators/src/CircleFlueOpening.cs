/*
 * Holds a round flue's diameter as typed text, checks it through the IDataErrorInfo indexer, and
 * writes a sentence giving the diameter and area in the current units. GetResult fails while the
 * inherited ErrorText is set. Otherwise it parses and computes, then stores the raw input as JSON
 * that FlueOpeningCalculator reads back.
 */
using TorraRa.Core;
using System.ComponentModel;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class CircleFlueOpening : FlueOpening, IDataErrorInfo
{
    [ObservableProperty]
    private string diameter = "";

    /// <summary>
    /// ValidateDouble returns null for a valid value, and the ?? turns that into the empty string
    /// that IDataErrorInfo treats as no error.
    /// </summary>
    public override string this[string columnName]
        => columnName switch
            {
                "Diameter" => InputUtil.ValidateDouble("Diameter", Diameter),
                _ => ""
            } ?? "";

    public override string Error => "";

    //----------------------------------------------------------------------------------------------

    public override TextGenerator.Result GetResult()
    {
        var errorText = ErrorText;
        if (errorText is not null)
            return new TextGenerator.Result.Failure(errorText);

        var dia = double.Parse(Diameter);
        // This is the area of a circle from its radius: a diameter of 10 gives π × 25 ≈ 78.54.
        var openingArea = Math.PI * Math.Pow(dia / 2, 2);

        var diaText = Globals.CurrentDimensionFormatter.Dimension(dia);
        var openingAreaText = Globals.CurrentDimensionFormatter.Area(openingArea);

        var sb = new StringBuilder();
        sb.Append($"The lined flue has a round opening with a diameter of {diaText}. ");
        sb.Append($"It has a cross-sectional/effective flue area of {openingAreaText}.");

        var jsonSettings = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "FlueOpeningProfile", FlueOpeningProfile.Circle.Name },
            { "Diameter", Diameter },
        });
        return new TextGenerator.Result.Success(sb.ToString(), TextGenerationMode.ReplaceSelection, SettingsJSON: jsonSettings);
    }
}
