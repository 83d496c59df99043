/*
 * How narratives may split across pages: kept together, at paragraphs, or anywhere.
 */
namespace TorraRa.Model.Printing;

public enum NarrativePageBreakStyle
{
    KeepTogether,
    BreakAtParagraphs,
    BreakAnywhere,
}
