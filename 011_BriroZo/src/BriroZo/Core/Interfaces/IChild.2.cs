/*
 * Typed counterpart of IChild, with a read-only Parent property of type TParent.
 */
namespace BriroZo.Core.Interfaces;

public interface IChild<TParent>
{
    TParent Parent { get; }
}
