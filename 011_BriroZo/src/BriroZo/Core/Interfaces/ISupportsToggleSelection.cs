/*
 * Contract with one parameterless ToggleSelection method, whose behaviour each implementer
 * defines.
 */
namespace BriroZo.Core.Interfaces;

public interface ISupportsToggleSelection
{
    void ToggleSelection();
}
