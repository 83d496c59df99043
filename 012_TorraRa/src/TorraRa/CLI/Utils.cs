/*
 * Console prompts for choosing a loaded library or report. SelectContext asks for the type first
 * and hands off to the matching selector, and each selector returns null when nothing is chosen.
 */
namespace TorraRa.CLI;

using BriroZo.Core;
using TorraRa.Model;

public static class Utils
{
    public static Context? SelectContext()
    {
        Console.Clear();

        var contextTypeIndex = ConsoleUtils.ChooseItemIndex("Select Context Type", "Library", "Report");

        Console.Clear();

        // Index 0 is Library and 1 is Report; any other index gives null.
        return contextTypeIndex switch
        {
            0 => SelectLibrary(),
            1 => SelectReport(),
            _ => null
        };
    }
    /// <summary>
    /// Lists library proxies by name and returns the chosen proxy's Context, or null when
    /// TryChooseItem reports no choice.
    /// </summary>
    public static Library? SelectLibrary() => ConsoleUtils.TryChooseItem(
        description: "Choose Library:",
        Library.Proxies,
        proxy => proxy.Name,
        out var result
    ) ? result.Context : null;

    public static Report? SelectReport() => ConsoleUtils.TryChooseItem(
        description: "Choose Report:",
        Report.Proxies,
        rp => rp.Name,
        out var result
    ) ? result.Context : null;

    public static NarrativeType GetNarrativeType(Context context)
    {
        return null;
    }
}
