namespace BriroZo.Core.Interfaces
{
    /// <summary>
    /// Separate from ISelectable, so an implementer need not expose IsSelected.
    /// </summary>
    public interface ISupportsToggleSelection
    {
        /// <summary>Invert the current selected state.</summary>
        void ToggleSelection();
    }
}
