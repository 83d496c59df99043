namespace BriroZo.Core;

/// <summary>
/// The outcome of an operation: a Success holding its value or a Failure holding the reason,
/// told apart by pattern matching (result is Result&lt;int, string&gt;.Success success).
/// </summary>
public abstract record Result<TSuccess, TFailure>
{
	private Result() { }

	public sealed record Success(TSuccess Value) : Result<TSuccess, TFailure>;

	public sealed record Failure(TFailure Value) : Result<TSuccess, TFailure>;
}
