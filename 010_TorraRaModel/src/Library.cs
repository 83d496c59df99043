/*
 * A library context whose two optional type strings decide its formats. A null template type means
 * single-template, and a null report item type means single-item. Proxies come from the shared
 * LibraryManager, and cloning is a JSON round trip.
 */
using BriroZo.Windows.IO;
using Newtonsoft.Json;

namespace TorraRa.Model;


[FileTypeDetails("TorraRa Library", "smlib", "Libraries")]
public sealed class Library : Context<Library>
{
    public string? LibraryTemplateType { get; set; }
    public string? ReportItemType { get; set; }

    /// <summary>
    /// Kept out of JSON because the proxy is fetched from the shared manager on each read.
    /// </summary>
    [JsonIgnore]
    public override ContextManager<Library, LibraryManager>.ContextProxy Proxy => LibraryManager.Shared.Proxies.GetOrCreate(this);

    public static LibraryManager Shared => LibraryManager.Shared;

    public static ContextManager<Library, LibraryManager>.ContextProxyCollection Proxies => Shared.Proxies;

    /// <summary>
    /// Example: LibraryTemplateType "Room" gives MultiTemplate, and null gives SingleTemplate.
    /// </summary>
    [JsonIgnore]
    public LibraryFormat LibraryFormat =>
        LibraryTemplateType is null
            ? LibraryFormat.SingleTemplate
            : LibraryFormat.MultiTemplate;

    [JsonIgnore]
    public ReportFormat ReportFormat =>
        ReportItemType is null
            ? ReportFormat.SingleItem
            : ReportFormat.MultiItem;

    /// <summary>
    /// Copies only serialized members. Members marked JsonIgnore are recomputed on the copy rather
    /// than copied.
    /// </summary>
    public Library Clone() =>
        JsonConvert.DeserializeObject<Library>(JsonConvert.SerializeObject(this))
            ?? throw new InvalidOperationException("Failed to clone Library");
}
