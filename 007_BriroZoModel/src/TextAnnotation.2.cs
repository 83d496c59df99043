/*
 * Text annotation saved under "text", with its text, alignment, background colour and text colour.
 */
using System.Windows;
using BriroZo.Core.Json;
using BriroZo.Core.Media;

namespace BriroZo.Model;

[TypePersistenceKey("text")]
public sealed class TextAnnotation :
    Annotation
{
    public string? Text
    {
        get => GetProperty<string>();
        set => SetProperty(value);
    }

    public TextAlignment TextAlignment
    {
        get => GetProperty<TextAlignment>();
        set => SetProperty(value);
    }

    public ColorInfo BackgroundColor
    {
        // The stored value may be null, and then this reads as ColorInfo.Transparent, so callers
        // always get a colour.
        get => GetProperty<ColorInfo?>() ?? ColorInfo.Transparent;
        set => SetProperty(value);
    }

    public ColorInfo TextColor
    {
        // A null stored text colour reads as ColorInfo.White.
        get => GetProperty<ColorInfo?>() ?? ColorInfo.White;
        set => SetProperty(value);
    }
}
