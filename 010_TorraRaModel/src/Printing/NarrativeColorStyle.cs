/*
 * Colour options: none, the narrative type only, or the full text.
 */
namespace TorraRa.Model.Printing;

public enum NarrativeColorStyle
{
    None,
    NarrativeTypeOnly,
    FullText
}
