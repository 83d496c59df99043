namespace BriroZo.Core;

public static class Globals
{
	/// <summary>
	/// Turned on from the command line; enables the developer-only features.
	/// </summary>
	public static bool TomAndJerryMode { get; set; }

	/// <summary>
	/// Queues the action on the calling thread's synchronization context (the UI thread's
	/// dispatcher in the desktop program), so it runs after the current work is done. Without a
	/// synchronization context the action runs at once.
	/// </summary>
	public static void Post(Action action)
	{
		ArgumentNullException.ThrowIfNull(action);

		var synchronizationContext = SynchronizationContext.Current;
		if (synchronizationContext is null)
		{
			action();
			return;
		}

		synchronizationContext.Post(_ => action(), null);
	}

	/// <summary>
	/// Runs the function and returns its result, or default when it throws.
	/// </summary>
	public static T? TryOrDefault<T>(Func<T> function)
	{
		try
		{
			return function();
		}
		catch (Exception)
		{
			return default;
		}
	}

	/// <summary>
	/// A length given in inches, as device-independent units (96 per inch).
	/// </summary>
	public static DeviceIndependentUnit Inches(double inches) => DeviceIndependentUnit.FromInches(inches);
}
