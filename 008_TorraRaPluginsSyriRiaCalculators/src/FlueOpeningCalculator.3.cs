/*
 * Describes lined flue openings. FlueOpening supplies shared error collection and area helpers,
 * and each profile validates its inputs through the IDataErrorInfo indexer. SquareFlueOpening
 * checks its error text first, then computes the plain and effective areas. It returns them as
 * text with a JSON dictionary holding the profile name and side.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using TorraRa.Core;
using static System.Math;
using Newtonsoft.Json;

namespace TorraRa.Plugins.SyriRia.Calculators;

public abstract class FlueOpening : ObservableObject, IDataErrorInfo
{
    public abstract string this[string columnName]
    {
        get;
    }

    public abstract string Error
    {
        get;
    }

    public abstract TextGenerator.Result GetResult();

    public string? ErrorText =>
        this.GetErrors().Distinct().Join("\n").TrimToNull();

    /// <summary>
    /// Models the opening as a circle on the short side plus a rectangle for the extra length, with
    /// the long side capped at twice the short one. For example, 8 by 12 gives (12-8)*8 + pi*16,
    /// about 82.3. For 8 by 20 the long side is capped to 16, giving 64 + 50.3, about 114.3.
    /// </summary>
    protected double GetEffectiveArea(double sideA, double sideB)
    {
        var (side, crossSide) = sideA < sideB
            ? (sideA, sideB)
            : (sideB, sideA);

        if (crossSide > side * 2)
            crossSide = side * 2;

        return (crossSide - side) * side + PI * Pow(side / 2, 2);
    }

    /// <summary>
    /// Returns null below 2-to-1; otherwise it returns a warning with the formatted long-to-short
    /// ratio, such as 2.5 for 8 by 20.
    /// </summary>
    protected string? GetAspectRatioWarning(double sideA, double sideB)
    {
        var (height, width) = sideA < sideB
            ? (sideB, sideA)
            : (sideA, sideB);

        var ratio = height / width;
        if (ratio < 2) return null;

        var ratioText = Globals.CurrentDimensionFormatter.AspectRatio(ratio);
        return "Warning: The flue's opening has an aspect ratio of "
             + ratioText
             + ". Aspect ratios of 2-to-1 or greater reduce the effective flue area.";
    }
}

public sealed partial class SquareFlueOpening : FlueOpening
{
    [ObservableProperty]
    private string side = "";

    public override string this[string columnName] => columnName switch
    {
        nameof(Side) => InputUtil.ValidateDouble("Length/Width", Side) ?? "",
        _ => ""
    };

    public override string Error => "";

    public override TextGenerator.Result GetResult()
    {
        if (ErrorText is { } errorText)
            return new TextGenerator.Result.Failure(errorText);

        var sideNum = double.Parse(Side);
        var sectionalArea = sideNum * sideNum;
        // For a square the rectangle term is zero, so side 8 gives only the circle, about 50.3,
        // against a sectional area of 64.
        var effectiveArea = GetEffectiveArea(sideNum, sideNum);

        var sideText = Globals.CurrentDimensionFormatter.Dimension(sideNum);
        var sectionalAreaText = Globals.CurrentDimensionFormatter.Area(sectionalArea);
        var effectiveAreaText = Globals.CurrentDimensionFormatter.Area(effectiveArea);
        string text = $"The lined flue has a square opening with {sideText} per side. It has a cross-sectional area of {sectionalAreaText} with an effective flue area of {effectiveAreaText}.";

        // Side is saved as the raw text, next to the profile name.
        var settings = new Dictionary<string, string?>
        {
            [nameof(FlueOpeningProfile)] = FlueOpeningProfile.Square.Name,
            [nameof(Side)] = Side
        };

        var settingsJSON = JsonConvert.SerializeObject(settings);

        return new TextGenerator.Result.Success(text, TextGenerationMode.Paragraph, null, settingsJSON);
    }
}
