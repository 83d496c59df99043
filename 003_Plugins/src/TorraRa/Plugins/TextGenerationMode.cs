namespace TorraRa.Plugins;

/// <summary>
/// Defines what to do with text once it has been generated.
/// </summary>
public enum TextGenerationMode
{
    /// <summary>
    /// Inserts the text into the editor at the current caret position.
    /// </summary>
    ReplaceSelection,

    /// <summary>
    /// Appends the text to the editor's current text, placing it on its own line, if necessary.
    /// </summary>
    AppendToText,

    /// <summary>
    /// Replaces the editor's current text with the plugin version.
    /// </summary>
    ReplaceAll
}
