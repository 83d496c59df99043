/*
 * Contract with one parameterless Save method that returns nothing to the caller.
 */
namespace BriroZo.Core.Interfaces;

public interface ISupportsSave
{
    void Save();
}
