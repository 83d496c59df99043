/*
 * Contract for objects that expose a boolean IsDimmed flag that can be read and set.
 */
namespace BriroZo.Core.Interfaces;

public interface ISupportsDimming
{
    bool IsDimmed { get; set; }
}
