/*
 * Exposes a read-only Id whose type the implementer chooses through TId.
 */
namespace BriroZo.Core.Interfaces
{
    public interface IIdentifiable<TId>
    {
        TId Id { get; }
    }
}
