/*
 * A document persisted under the key "pdfDocument" that records a file name; reading FileName
 * before it is set throws PropertyNotInitializedException.
 */
using Newtonsoft.Json;

using BriroZo.Core.Exceptions;
using BriroZo.Core.Json;

namespace TorraRa.Model;

[TypePersistenceKey("pdfDocument")]
public class PdfDocument : Document
{
	[JsonProperty()]
	public string FileName
	{
		get => GetProperty<string>() ?? throw new PropertyNotInitializedException(nameof(FileName));
		set => SetProperty(value);
	}

	public override string ToString() => $"{GetType().Name}: {Name} [{FileName}]";
}
