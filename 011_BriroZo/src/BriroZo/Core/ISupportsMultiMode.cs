/*
 * Contract that pairs a ModeManager property with a ModeChanged method the implementer provides.
 */
namespace BriroZo.Core;

public interface ISupportsMultiMode
{
    ModeManager ModeManager { get; }
    void ModeChanged();
}
