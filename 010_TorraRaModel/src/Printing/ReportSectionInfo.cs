/*
 * Base for all report sections. The private protected constructor limits subclasses to this
 * assembly. OwningCollection can be set only inside the assembly and calls
 * OnOwningCollectionChanged when SetProperty reports an actual change, so a section can react to
 * being added or removed.
 */
using Newtonsoft.Json;

namespace TorraRa.Model.Printing;

public abstract class ReportSectionInfo
    : BriroZo.Core.ObservableStorage
{
    private protected ReportSectionInfo() { }

    [JsonIgnore] public abstract string DisplayName { get; }

    // MARK: Runtime Only

    // Points to me, so we can't serialize it.
    [JsonIgnore]
    public ReportSectionCollection? OwningCollection
    {
        get => GetProperty((ReportSectionCollection?)null);
        internal set
        {
            if (SetProperty(value))
            {
                OnOwningCollectionChanged();
            }
        }
    }

    protected virtual void OnOwningCollectionChanged() { }
}
