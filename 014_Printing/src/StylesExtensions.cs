/*
 * Registers a new style derived from a Style object, passing on only its name.
 */
using MigraDoc.DocumentObjectModel;

public static class StylesExtensions
{
    public static Style AddStyle(this Styles styles, string name, Style baseStyle)
    {
        return styles.AddStyle(name, baseStyle.Name);
    }
}
