/*
 * Exposes a read-only float ScaleFactor; this interface enforces no range on it.
 */
namespace BriroZo.Core.Interfaces
{
    public interface IScalable
    {
        float ScaleFactor { get; }
    }
}
