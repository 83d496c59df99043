/*
 * Exposes a read-only string Name and sets no rules on its value.
 */
namespace BriroZo.Core.Interfaces
{
    public interface INamable
    {
        string Name { get; }
    }
}
