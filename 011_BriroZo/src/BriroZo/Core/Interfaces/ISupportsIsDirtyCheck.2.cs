namespace BriroZo.Core.Interfaces
{
    /// <summary>
    /// SaveChanges may fail and leave IsDirty true, so callers must check its result before
    /// treating state as saved.
    /// </summary>
    public interface ISupportsIsDirtyCheck
    {
        /// <summary>Gets a value indicating whether the object has unsaved changes.</summary>
        bool IsDirty { get; }

        /// <summary>
        /// Saves current changes and clears IsDirty.
        /// Returns false if a validation prevents saving (object remains dirty,
        /// and the caller can check the reason for validation failure, if needed).
        /// </summary>
        bool SaveChanges();

        /// <summary>Discards unsaved changes, restoring the object to its last saved state.</summary>
        void DiscardChanges();
    }
}
