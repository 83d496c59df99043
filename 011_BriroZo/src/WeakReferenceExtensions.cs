// ReSharper disable once CheckNamespace

/// <summary>
/// WeakReference related extension methods grouped into a custom static class
/// </summary>
public static class WeakReferenceExtensions {
    /// <summary>
    /// Returns the target, or null once it has been collected
    /// </summary>
    public static T? GetTarget<T> (this WeakReference<T> weakReference) where T : class
        => weakReference.TryGetTarget(out T? target) ? target : null;
}
