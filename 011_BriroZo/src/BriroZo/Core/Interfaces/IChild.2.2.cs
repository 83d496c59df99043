/*
 * Declares a read-only Parent property whose type is the generic parameter TParent.
 */
namespace BriroZo.Core.Interfaces
{
    public interface IChild<TParent>
    {
        TParent Parent { get; }
    }
}
