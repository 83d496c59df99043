/*
 * Holds a lined rectangular flue's length and width as text, checks both through the
 * IDataErrorInfo indexer, and writes a sentence with the dimensions, the plain area and the
 * inherited effective area. A Failure is returned while the inherited ErrorText is set, before any
 * parsing. Any aspect ratio warning is appended and also returned on its own, and the raw inputs
 * go into JSON under the keys FlueOpeningCalculator reads.
 */
using TorraRa.Core;
using System.ComponentModel;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class RectangleFlueOpening : FlueOpening, IDataErrorInfo
{
    [ObservableProperty]
    private string length = "";

    [ObservableProperty]
    private string width = "";

    public override string this[string columnName]
        => columnName switch
            {
                "Length" => InputUtil.ValidateDouble("Length", Length),
                "Width" => InputUtil.ValidateDouble("Width", Width),
                _ => "",
            } ?? "";

    public override string Error => "";

    //----------------------------------------------------------------------------------------------

    public override TextGenerator.Result GetResult()
    {
        var errorText = ErrorText;
        if (errorText is not null)
            return new TextGenerator.Result.Failure(errorText);

        var l = double.Parse(Length);
        var w = double.Parse(Width);
        // The cross-sectional area is just length × width, so 20 by 30 gives 600 whichever side is
        // longer.
        var openingArea = l * w;
        var effectiveArea = GetEffectiveArea(l, w);

        var lText = Globals.CurrentDimensionFormatter.Dimension(l);
        var wText = Globals.CurrentDimensionFormatter.Dimension(w);
        var openingAreaText = Globals.CurrentDimensionFormatter.Area(openingArea);
        var effectiveAreaText = Globals.CurrentDimensionFormatter.Area(effectiveArea);

        var sb = new StringBuilder();
        sb.Append($"The lined flue has a rectangular opening with a length of {lText} and a width of {wText}. ");
        sb.Append($"It has a cross-sectional area of {openingAreaText} with an effective flue area of {effectiveAreaText}.");

        var aspectRatioWarningText = GetAspectRatioWarning(l, w);
        if (aspectRatioWarningText is not null)
        {
            sb.Append("\r\n\r\n");
            sb.Append(aspectRatioWarningText);
        }

        // Stores the typed text rather than the parsed numbers, so a restored form shows exactly
        // what was entered.
        var jsonSettings = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "FlueOpeningProfile", FlueOpeningProfile.Rectangle.Name },
            { "Length", Length },
            { "Width", Width }
        });
        return new TextGenerator.Result.Success(sb.ToString(), TextGenerationMode.ReplaceSelection, WarningText: aspectRatioWarningText, SettingsJSON: jsonSettings);
    }
}
