/*
 * Contract for tracking unsaved changes: an IsDirty flag, SaveChanges returning a boolean, and
 * DiscardChanges.
 */
namespace BriroZo.Core.Interfaces;

public interface ISupportsIsDirtyCheck
{
    bool IsDirty { get; }
    bool SaveChanges();
    void DiscardChanges();
}
