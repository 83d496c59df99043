/*
 * Adds a style to the collection, basing it on another style by name.
 */
using MigraDoc.DocumentObjectModel;

public static class StylesExtensions
{
    public static Style AddStyle(this Styles styles, string name, Style baseStyle)
    {
        return styles.AddStyle(name, baseStyle.Name);
    }
}
