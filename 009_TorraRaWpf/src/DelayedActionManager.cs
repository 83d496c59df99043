using System.Windows.Threading;

namespace TorraRa.Wpf;

/// <summary>
/// Runs an action once, a fixed delay after the last call to Restart. Each Restart before the
/// delay ends starts the wait again, so a burst of changes runs the action only once. The action
/// runs on the dispatcher of the thread that made this manager.
/// </summary>
public class DelayedActionManager
{
    private readonly DispatcherTimer Timer;
    private readonly Action Action;

    public DelayedActionManager(TimeSpan delay, Action action)
    {
        Action = action;
        Timer = new DispatcherTimer { Interval = delay };
        Timer.Tick += (s, e) =>
        {
            Timer.Stop();
            Action();
        };
    }

    /// <summary>
    /// Starts the delay again from now.
    /// </summary>
    public void Restart()
    {
        Timer.Stop();
        Timer.Start();
    }
}
