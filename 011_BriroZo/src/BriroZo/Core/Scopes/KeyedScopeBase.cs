/*
 * Keeps one stack of live scopes per key object: initializing a scope pushes it, the first push
 * for a key calls OnScopeEntered, and the explicit Dispose that empties the stack calls
 * OnScopeExited. Subclasses passing autoInitialize false must call OnScopeInitialized before
 * disposing.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BriroZo.Core.Exceptions;

namespace BriroZo.Core.Scopes;

public abstract class KeyedScopeBase<T, TKey> : IDisposable
	where TKey : class
{
	/// <summary>
	/// Keys are held weakly, so a key's stack goes away once the key is collected; each closed
	/// generic type has its own table.
	/// </summary>
	private static readonly ConditionalWeakTable<TKey, Stack<KeyedScopeBase<T, TKey>>> scopeStackStorage =
		new ConditionalWeakTable<TKey, Stack<KeyedScopeBase<T, TKey>>>();

	private bool disposed;

	protected abstract void OnScopeExited();

	public readonly TKey Key;

	public KeyedScopeBase(TKey key, bool autoInitialize = true)
	{
		Key = key;

		if (autoInitialize)
			OnScopeInitialized();
	}

	~KeyedScopeBase()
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

		var scopeStack = scopeStackStorage.GetOrCreateValue(Key);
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
		// The finalizer pops nothing: the entry on top may belong to a live scope.
		if (disposed || !explicitlyDisposing)
			return;
		if (!isInitialized)
			throw new InvalidOperationException("Scope not initialized. You must call 'OnScopeInitialized()'");

		disposed = true;

		var scopeStack = scopeStackStorage.GetOrCreateValue(Key);
		// Pops whatever is on top, not necessarily this scope, so scopes sharing a key should be
		// disposed in reverse order of creation.
		scopeStack.Pop();
		if (scopeStack.Count == 0)
			OnScopeExited();
	}
}
