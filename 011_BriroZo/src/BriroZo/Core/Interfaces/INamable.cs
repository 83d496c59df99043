/*
 * Contract with a read-only string Name for any object that has one.
 */
namespace BriroZo.Core.Interfaces;

public interface INamable
{
    string Name { get; }
}
