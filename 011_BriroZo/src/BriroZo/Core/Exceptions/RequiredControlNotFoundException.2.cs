/*
 * An exception naming T's short type name and the control name that was sought.
 */
namespace BriroZo.Core.Exceptions;

public class RequiredControlNotFoundException<T>(string name) : InvalidOperationException($"Could not find a {typeof(T).Name} with name '{name}'")
{
}
