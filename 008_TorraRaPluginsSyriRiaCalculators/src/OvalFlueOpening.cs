/*
 * Holds an oval flue's length and width as text, checks both through the IDataErrorInfo indexer,
 * and writes a sentence giving the dimensions, the cross-sectional area and the inherited
 * effective area. Any inherited aspect ratio warning is appended to the text and also returned on
 * its own. The raw inputs are stored as JSON for FlueOpeningCalculator to restore.
 */
using TorraRa.Core;
using System.ComponentModel;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class OvalFlueOpening : FlueOpening, IDataErrorInfo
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
                _ => ""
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

        // Length and width may come in either order; the larger becomes the major axis.
        var major = l >= w ? l : w;
        var minor = l >= w ? w : l;

        // Treats the oval as a rectangle between two semicircles whose diameter is the minor axis:
        // 30 by 20 gives 10 × 20 + π × 100 ≈ 514.16.
        var openingArea = (major - minor) * minor + Math.PI * Math.Pow(minor / 2, 2);
        var effectiveArea = GetEffectiveArea(l, w);

        var lText = Globals.CurrentDimensionFormatter.Dimension(l);
        var wText = Globals.CurrentDimensionFormatter.Dimension(w);
        var openingAreaText = Globals.CurrentDimensionFormatter.Area(openingArea);
        var effectiveAreaText = Globals.CurrentDimensionFormatter.Area(effectiveArea);

        var sb = new StringBuilder();
        // An exact double comparison picks the shorter sentence only when the two areas are
        // identical.
        if (openingArea == effectiveArea)
            sb.Append($"The lined flue has an oval opening with a length of {lText} and a width of {wText}. It has a cross-sectional/effective flue area of {openingAreaText}.");
        else
            sb.Append($"The lined flue has an oval opening with a length of {lText} and a width of {wText}. It has a cross-sectional area of {openingAreaText} with an effective flue area of {effectiveAreaText}.");

        var aspectRatioWarningText = GetAspectRatioWarning(l, w);
        if (aspectRatioWarningText is not null)
        {
            // A blank line separates the warning from the description.
            sb.Append("\r\n\r\n");
            sb.Append(aspectRatioWarningText);
        }

        var jsonSettings = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "FlueOpeningProfile", FlueOpeningProfile.Oval.Name },
            { "Length", Length },
            { "Width", Width }
        });
        return new TextGenerator.Result.Success(sb.ToString(), TextGenerationMode.ReplaceSelection, WarningText: aspectRatioWarningText, SettingsJSON: jsonSettings);
    }
}
