/*
 * A named document whose body is plain text, Markdown or HTML, with the format stored alongside
 * the content.
 */
using BriroZo.Core.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TorraRa.Model;

[TypePersistenceKey( "textDocument" )]
public sealed class TextDocument : Document
{
    /// <summary>
    /// Serialized as the enum name, such as "Markdown", rather than its number; when unset it reads
    /// PlainText.
    /// </summary>
    [JsonConverter( typeof( StringEnumConverter ) )]
    public TextFormatEnum TextFormat
    {
        get => GetProperty( TextFormatEnum.PlainText );
        set => SetProperty( value );
    }

    public string Content
    {
        get => GetProperty<string>()!;
        set => SetProperty( value );
    }

    /// <summary>
    /// For example, "TextDocument [HTML]: Terms".
    /// </summary>
    public override string ToString() => $"{GetType().Name} [{TextFormat}]: {Name}";

    public enum TextFormatEnum
    {
        PlainText,
        Markdown,
        HTML
    }
}
