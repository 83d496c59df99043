using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model;

/// <summary>
/// Represents a PDF document to be included for publishing.
/// </summary>
[TypePersistenceKey("pdfDocument")]
public class PdfDocument : Document
{
    /// <summary>
    /// Reading before a file name is set throws instead of returning null.
    /// </summary>
    [JsonProperty]
    public string FileName { get => GetProperty<string>() ?? throw new BriroZo.Core.Exceptions.PropertyNotInitializedException(nameof(FileName)); set => SetProperty(value); }

    public override string ToString() => $"{GetType().Name}: {Name} [{FileName}]";
}
