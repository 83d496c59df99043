/*
 * Contract with a read-only single-precision ScaleFactor for objects that can be scaled.
 */
namespace BriroZo.Core.Interfaces;

public interface IScalable
{
    float ScaleFactor { get; }
}
