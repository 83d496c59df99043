/*
 * Keeps app-wide mutable static settings, defaulting to FireMode off and inch formatting.
 */
using BriroZo.Core;

namespace TorraRa.Core
{
    public static class Globals
    {
        public static bool FireMode { get; set; } = false;

        public static IDimensionFormatter CurrentDimensionFormatter = DimensionFormatter.Inches;
    }
}
