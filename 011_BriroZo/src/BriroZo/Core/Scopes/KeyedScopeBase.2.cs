using System.Diagnostics;
using System.Runtime.CompilerServices;
using BriroZo.Core.Exceptions;

namespace BriroZo.Core.Scopes;

/// <summary>
/// Nested scopes grouped by Key: each key object has its own stack, and one table exists per closed
/// generic type.
/// </summary>
public abstract class KeyedScopeBase<T, TKey> : IDisposable where TKey : class
{
    /// <summary>
    /// Keys are compared by reference, and an entry does not keep its key alive.
    /// </summary>
    private static readonly ConditionalWeakTable<TKey, Stack<KeyedScopeBase<T, TKey>>> scopeStackStorage = new();
    public readonly TKey Key;

    protected bool isInitialized { get; private set; }

    public KeyedScopeBase(TKey key, bool autoInitialize = true)
    {
        Key = key;
        // With autoInitialize false, OnScopeInitialized must be called later, or Dispose throws.
        if (autoInitialize)
            OnScopeInitialized();
    }

    private bool disposed = false;

    ~KeyedScopeBase()
    {
        Dispose(false);
    }

    /// <summary>
    /// This method can be called in the constructor, or can be called manually after the constructor completes.
    /// Use the boolean in the constructor if you don't need any time to run before enlisting with the static method. OR
    /// Set it false, then call this method as the last thing in your derived constructor to ensure all of your type is initialized.
    /// </summary>
    [DebuggerHidden]
    protected void OnScopeInitialized()
    {
        // Initializing twice throws.
        if (isInitialized)
            throw new AlreadyInitializedException(this);

        isInitialized = true;
        var scopeStack = scopeStackStorage.GetOrCreateValue(Key);

        scopeStack.Push(this);
        // Only the first scope on this key's stack triggers OnScopeEntered.
        if (scopeStack.Count == 1)
            OnScopeEntered();
    }

    protected virtual void OnScopeEntered()
    {

    }

    protected abstract void OnScopeExited();


    #region IDisposable Support
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool explicitlyDisposing)
    {
        if( disposed || !explicitlyDisposing )
            return;

        if (!isInitialized)
            throw new InvalidOperationException("Scope not initialized. You must call 'OnScopeInitialized()'");

        // Set before popping, so repeated Dispose calls pop only once.
        disposed = true;

        var scopeStack = scopeStackStorage.GetOrCreateValue(Key);
        // Removes the top entry, not necessarily this instance, so scopes must be disposed in
        // reverse order of creation.
        scopeStack.Pop();

        // Only the last scope leaving this key's stack triggers OnScopeExited.
        if (scopeStack.Count == 0)
            OnScopeExited();
    }
    #endregion
}

/// <summary>
/// Nested scopes sharing one static stack per closed type T, across all threads.
/// </summary>
public abstract class ScopeBase<T> : IDisposable
{
    private static readonly Stack<ScopeBase<T>> scopeStack = new();

    protected bool isInitialized { get; private set; }

    public ScopeBase(bool autoInitialize = true)
    {
        if (autoInitialize)
            OnScopeInitialized();
    }

    private bool disposed = false;

    ~ScopeBase()
    {
        Dispose(false);
    }

    /// <summary>
    /// This method can be called in the constructor, or can be called manually after the constructor completes.
    /// Use the boolean in the constructor if you don't need any time to run before enlisting with the static method. OR
    /// Set it false, then call this method as the last thing in your derived constructor to ensure all of your type is initialized.
    /// </summary>
    [DebuggerHidden]
    protected void OnScopeInitialized()
    {
        if (isInitialized)
            throw new AlreadyInitializedException(this);

        isInitialized = true;

        scopeStack.Push(this);
        // Only the outermost scope triggers OnScopeEntered.
        if (scopeStack.Count == 1)
            OnScopeEntered();
    }

    protected virtual void OnScopeEntered()
    {

    }

    protected abstract void OnScopeExited();


    #region IDisposable Support
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool explicitlyDisposing)
    {
        if( disposed || (!isInitialized && !explicitlyDisposing) )
            return;

        if (!isInitialized)
            throw new InvalidOperationException("Scope not initialized. You must call 'OnScopeInitialized()'");

        // Set before popping, so repeated Dispose calls pop only once.
        disposed = true;

        // Removes the top entry, so scopes must be disposed in reverse order of creation.
        scopeStack.Pop();

        if (scopeStack.Count == 0)
            OnScopeExited();
    }
    #endregion
}
