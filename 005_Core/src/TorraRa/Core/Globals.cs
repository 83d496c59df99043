/*
 * Process-wide mutable settings that any caller can read and replace directly.
 */
using BriroZo.Core;

namespace TorraRa.Core
{
    public static class Globals
    {
        public static bool FireMode { get; set; }

        /// <summary>
        /// Starts as the inches formatter until some code assigns another one.
        /// </summary>
        public static IDimensionFormatter CurrentDimensionFormatter = DimensionFormatter.Inches;
    }
}
