/*
 * Base for every report section: it tracks the collection that owns the section and requires a
 * display name.
 */
using BriroZo.Core;
using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model.Printing;

public abstract class ReportSectionInfo : ObservableStorage
{
    /// <summary>
    /// Private protected, so only subclasses in this assembly can derive from it.
    /// </summary>
    private protected ReportSectionInfo()
    {
    }

    [JsonIgnore]
    public ReportSectionCollection? OwningCollection
    {
        get => GetProperty<ReportSectionCollection?>( null );
        internal set
        {
            // The hook runs only when SetProperty reports that the owner actually changed.
            if (SetProperty( value ))
                OnOwningCollectionChanged();
        }
    }

    [JsonIgnore]
    public abstract string DisplayName { get; }

    protected virtual void OnOwningCollectionChanged()
    {
    }
}
