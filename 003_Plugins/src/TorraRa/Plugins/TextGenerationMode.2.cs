/*
 * Declares three modes, Insert, Append and Replace, with values 0, 1 and 2.
 */
namespace TorraRa.Plugins;

public enum TextGenerationMode
{
    Insert,
    Append,
    Replace
}
