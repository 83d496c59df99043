/*
 * Untyped contract that exposes the children through a non-generic IEnumerable, unlike
 * IParent<TChildren>.
 */
using System.Collections;

namespace BriroZo.Core.Interfaces;

public interface IParent
{
    IEnumerable Children { get; }
}
