/*
 * Defines a library document type, registered with its file-type description and extension, whose
 * proxy is taken from LibraryManager.Shared. Its library and report formats follow from whether
 * the two type-name strings are null, and Clone copies its serialized state by sending it through
 * JSON and back.
 */
using Newtonsoft.Json;
using BriroZo.Windows.IO;
using Newtonsoft.Json.Linq;

namespace TorraRa.Model;

[FileTypeDetails("TorraRa Library","smlib","Libraries")]
public sealed class Library : Context<Library>
{
    [JsonIgnore]
    public override ContextManager<Library,LibraryManager>.ContextProxy Proxy 
        => LibraryManager.Shared.Proxies.GetOrCreate(this);

    [JsonIgnore]
    public LibraryFormat LibraryFormat =>
        LibraryTemplateType == null ? LibraryFormat.SingleTemplate : LibraryFormat.MultiTemplate;
    
    [JsonIgnore]
    public ReportFormat ReportFormat =>
        ReportItemType == null ? ReportFormat.SingleItem : ReportFormat.MultiItem;

    public Library Clone()
    {
        var json = JsonConvert.SerializeObject(this);
        return JsonConvert.DeserializeObject<Library>(json) ?? throw new InvalidOperationException("Failed to clone Library");
    }

    public string? LibraryTemplateType { get; set; } = null;

    public string? ReportItemType { get; set; } = null;
}
