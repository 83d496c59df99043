/*
 * Text annotation persisted under "text", with its text, alignment and colours. When no colour is
 * stored, the getters fall back to defaults.
 */
using BriroZo.Core.Json;
using BriroZo.Core.Media;
using System.Windows;

namespace BriroZo.Model;

[TypePersistenceKey("text")]
public sealed class TextAnnotation : Annotation
{
    public string Text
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
        // A null stored value reads back as Transparent here and White for TextColor, so assigning
        // null restores the default on read.
        get => GetProperty<ColorInfo>() ?? ColorInfo.Transparent;
        set => SetProperty(value);
    }

    public ColorInfo TextColor
    {
        get => GetProperty<ColorInfo>() ?? ColorInfo.White;
        set => SetProperty(value);
    }
}
