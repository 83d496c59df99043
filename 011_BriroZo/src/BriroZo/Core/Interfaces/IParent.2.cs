/*
 * Typed contract that exposes the children as a read-only sequence of TChildren elements.
 */
using System.Collections.Generic;

namespace BriroZo.Core.Interfaces;

public interface IParent<TChildren>
{
    IEnumerable<TChildren> Children { get; }
}
