namespace BriroZo.Core.Interfaces
{
    /// <summary>
    /// Which child counts as first and relevant is up to the implementer.
    /// </summary>
    public interface ISupportsFocusFirst
    {
        /// <summary>
        /// Object should focus the first relevant child
        /// </summary>
        void FocusFirst();
    }
}
