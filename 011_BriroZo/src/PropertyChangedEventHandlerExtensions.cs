using System.ComponentModel;

// ReSharper disable once CheckNamespace

/// <summary>
/// PropertyChangedEventHandler related extension methods grouped into a custom static class
/// </summary>
public static class PropertyChangedEventHandlerExtensions {
    /// <summary>
    /// Raises the event for the named property. The sender is null for static properties.
    /// </summary>
    public static void Notify (this PropertyChangedEventHandler handler, string propertyName, object? sender = null)
        => handler(sender, new PropertyChangedEventArgs(propertyName));
}
