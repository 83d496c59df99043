/*
 * Untyped contract with a read-only Parent of type object; IChild<TParent> gives the typed form.
 */
namespace BriroZo.Core.Interfaces;

public interface IChild
{
    object Parent { get; }
}
