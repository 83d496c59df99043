using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Windows.IO;
using Newtonsoft.Json;
using System.Linq;

namespace TorraRa.Model;

/// <summary>
/// A report built from a <see cref="Library"/>.
/// </summary>
[FileTypeDetails("TorraRa Report", "smrpt", "Reports")]
public sealed class Report : Context<Report>
{
    /// <summary>
    /// Returns the shared proxy for this report, creating it on first use.
    /// </summary>
    [JsonIgnore]
    public override ContextManager<Report, ReportManager>.ContextProxy Proxy => ContextManager<Report, ReportManager>.Shared.Proxies.GetOrCreate(this);

    #region LibraryName (internal)

    [JsonProperty]
    internal string? LibraryName { get; set; }
    
    [JsonIgnore]
    public Library? Library
    {
        // Resolved by name each time; null if no library with that name is tracked.
        get => LibraryName is not null ? ContextManager<Library, LibraryManager>.Shared.Proxies.TryGet(LibraryName)?.Context : null;
        // Only the name is kept, so renaming the library breaks the link.
        set => LibraryName = value?.Name;
    }

    #endregion LibraryName (internal)

    #region TemplateName (internal)

    /// <summary>
    /// Name of the <see cref="Element"/> in the <see cref="Library"/> that was used when this report was created.
    /// </summary>
    [JsonProperty]
    public string? TemplateName { get; set; }

    #endregion TemplateName (internal)

    #region GeneralInfo

    public GeneralInfo GeneralInfo { get; } = new();

    #endregion GeneralInfo
}
