namespace BriroZo.Core.Exceptions;

/// <summary>
/// Thrown when something that may be initialized only once is initialized again.
/// </summary>
public class AlreadyInitializedException(object? item) : InvalidOperationException($"{item ?? "Item"} is already initialized");
