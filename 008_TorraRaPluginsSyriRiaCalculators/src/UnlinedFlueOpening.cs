/*
 * Holds an unlined rectangular flue's length and width as text, checks them through the
 * IDataErrorInfo indexer, and describes the opening with its plain area and the inherited
 * effective area. GetResult stops with a Failure while the inherited ErrorText is set. Otherwise
 * it appends any aspect ratio warning after a blank line and returns it separately as WarningText.
 * The typed values are saved as JSON under the Unlined profile name so FlueOpeningCalculator can
 * restore them.
 */
using TorraRa.Core;
using System.ComponentModel;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace TorraRa.Plugins.SyriRia.Calculators;

public sealed partial class UnlinedFlueOpening : FlueOpening, IDataErrorInfo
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

        // Parsing comes only after the ErrorText check, because double.Parse throws on text it
        // cannot read.
        var l = double.Parse(Length);
        var w = double.Parse(Width);
        // The area is length × width, so 15 by 25 gives 375.
        var openingArea = l * w;
        var effectiveArea = GetEffectiveArea(l, w);

        var lText = Globals.CurrentDimensionFormatter.Dimension(l);
        var wText = Globals.CurrentDimensionFormatter.Dimension(w);
        var openingAreaText = Globals.CurrentDimensionFormatter.Area(openingArea);
        var effectiveAreaText = Globals.CurrentDimensionFormatter.Area(effectiveArea);

        var sb = new StringBuilder();
        sb.Append($"The unlined flue has a rectangular opening with a length of {lText} and a width of {wText}. ");
        sb.Append($"It has a cross-sectional area of {openingAreaText} with an effective flue area of {effectiveAreaText}.");

        var aspectRatioWarningText = GetAspectRatioWarning(l, w);
        if (aspectRatioWarningText is not null)
        {
            sb.Append("\r\n\r\n");
            sb.Append(aspectRatioWarningText);
        }

        var jsonSettings = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "FlueOpeningProfile", FlueOpeningProfile.Unlined.Name },
            { "Length", Length },
            { "Width", Width }
        });
        // WarningText repeats the warning that is already appended to the text.
        return new TextGenerator.Result.Success(sb.ToString(), TextGenerationMode.ReplaceSelection, WarningText: aspectRatioWarningText, SettingsJSON: jsonSettings);
    }
}
