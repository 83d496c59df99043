namespace BriroZo.Core.Interfaces
{
    /// <summary>
    /// Returns void, unlike SaveChanges, so no success result reaches the caller.
    /// </summary>
    public interface ISupportsSave
    {
        /// <summary>Saves the changes made to the object to the appropriate storage, if any. 
        /// Should get default values based on application settings, when/if new object is created.</summary>
        void Save();
    }
}
