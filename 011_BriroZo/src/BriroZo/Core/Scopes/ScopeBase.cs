/*
 * Keeps one static stack of live scopes per closed type T; the first initialized scope triggers
 * OnScopeEntered and the dispose that empties the stack triggers OnScopeExited, so nested scopes
 * of one type share a single enter and exit.
 */
using System.Diagnostics;
using BriroZo.Core.Exceptions;

namespace BriroZo.Core.Scopes;

public abstract class ScopeBase<T> : IDisposable
{
	private static readonly Stack<ScopeBase<T>> scopeStack = new Stack<ScopeBase<T>>();

	private bool disposed;

	protected abstract void OnScopeExited();

	public ScopeBase(bool autoInitialize = true)
	{
		if (autoInitialize)
			OnScopeInitialized();
	}

	~ScopeBase()
	{
		Dispose(false);
	}

	protected bool isInitialized { get; private set; }

	[DebuggerHidden]
	protected void OnScopeInitialized()
	{
		if (isInitialized)
			throw new AlreadyInitializedException(this);
		isInitialized = true;

		scopeStack.Push(this);
		if (scopeStack.Count == 1)
			OnScopeEntered();
	}

	protected virtual void OnScopeEntered() { }

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool explicitlyDisposing)
	{
		if (disposed)
			return;
		// A finalizer reaching a never-initialized scope returns quietly; only an explicit Dispose
		// throws for the missing OnScopeInitialized call.
		if (!isInitialized && !explicitlyDisposing)
			return;
		if (!isInitialized)
			throw new InvalidOperationException("Scope not initialized. You must call 'OnScopeInitialized()'");

		disposed = true;

		scopeStack.Pop();
		if (scopeStack.Count == 0)
			OnScopeExited();
	}
}
