namespace TorraRa.Model.Printing
{
    /// <summary>
    /// Defines the narration color styles available for narrative text printing.
    /// </summary>
    public enum NarrativeColorStyle
    {
        /// <summary>
        /// No color applied - black text.
        /// </summary>
        None,

        /// <summary>
        /// Apply color to block title, in this case narration type.
        /// </summary>
        NarrativeTypeOnly,

        /// <summary>
        /// Apply color to both the title (narration type) and the narrative text.
        /// </summary>
        FullText
    }
}
