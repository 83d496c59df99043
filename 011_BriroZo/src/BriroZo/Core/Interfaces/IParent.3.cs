using System.Collections;

namespace BriroZo.Core.Interfaces
{
    /// <summary>
    /// Non-generic form for callers that do not know the child type.
    /// </summary>
    public interface IParent
    {
        /// <summary>Returns any enumerable collection of child objects</summary>
        IEnumerable Children { get; }
    }
}
