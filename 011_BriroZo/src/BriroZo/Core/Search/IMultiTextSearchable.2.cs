namespace BriroZo.Core.Search
{
    /// <summary>
    /// An array return lets one object match a search on several separate texts.
    /// </summary>
    public interface IMultiTextSearchable
    {
        /// <summary>Returns all the text that can be searched, but likely not displayed</summary>
        string[] GetSearchableText();
    }
}
