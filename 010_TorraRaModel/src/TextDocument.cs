/*
 * A document persisted under "textDocument" that holds optional content and its format; the format
 * defaults to plain text and is written to JSON by enum name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using BriroZo.Core.Json;

namespace TorraRa.Model;

[TypePersistenceKey("textDocument")]
public sealed class TextDocument : Document
{
	public enum TextFormatEnum { PlainText, Markdown, HTML }
	[JsonConverter(typeof(StringEnumConverter))]
	public TextFormatEnum TextFormat
	{
		get => GetProperty(TextFormatEnum.PlainText);
		set => SetProperty(value);
	}

	public string? Content
	{
		get => GetProperty<string>();
		set => SetProperty(value);
	}

	public override string ToString() => $"{GetType().Name} [{TextFormat}]: {Name}";
}
