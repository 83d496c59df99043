using System.Collections.Generic;

namespace BriroZo.Core.Interfaces
{
    /// <summary>
    /// Typed form that does not inherit IParent, so implement both where both are needed.
    /// </summary>
    public interface IParent<TChildren>
    {
        /// <summary>Returns an enumerable collection of child objects</summary>
        IEnumerable<TChildren> Children { get; }
    }
}
