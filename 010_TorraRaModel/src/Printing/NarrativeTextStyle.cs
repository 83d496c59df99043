/*
 * Whether narrative text prints in summary or full form.
 */
namespace TorraRa.Model.Printing;

public enum NarrativeTextStyle
{
    Summary,
    Full,
}
