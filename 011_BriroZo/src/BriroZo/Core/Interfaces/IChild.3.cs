namespace BriroZo.Core.Interfaces;

/// <summary>
/// Implement this interface to share the parent with an un-typed <see cref="object"/> reference
/// </summary>
public interface IChild
{
    /// <summary>
    /// Typed as object, so callers must cast to the parent type they expect.
    /// </summary>
    object Parent { get; }
}
