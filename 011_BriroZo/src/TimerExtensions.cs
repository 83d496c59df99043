// ReSharper disable once CheckNamespace

/// <summary>
/// Timer related extension methods grouped into a custom static class
/// </summary>
public static class TimerExtensions {
    /// <summary>
    /// Stops the timer and starts it again, so the full interval begins anew (debouncing)
    /// </summary>
    public static void Restart (this System.Timers.Timer timer) {
        timer.Stop();
        timer.Start();
    }
}
