namespace BriroZo.Core;

/// <summary>
/// Holds the current mode of an ISupportsMultiMode owner and tells the owner when it changes.
/// </summary>
public abstract class ModeManager
{
	protected ModeManager(ISupportsMultiMode owner)
	{
		Owner = owner ?? throw new ArgumentNullException(nameof(owner));
	}

	public ISupportsMultiMode Owner { get; }

	/// <summary>
	/// Switches to the mode after the current one, wrapping from the last to the first.
	/// </summary>
	public abstract void NextMode();
}

/// <summary>
/// The modes are given in order; the first one is the starting mode.
/// </summary>
public class ModeManager<TMode> : ModeManager
{
	private readonly TMode[] _modes;
	private TMode _currentMode;

	public ModeManager(ISupportsMultiMode owner, params TMode[] modes) : base(owner)
	{
		if (modes is null || modes.Length == 0)
			throw new ArgumentException("At least one mode is required", nameof(modes));

		_modes = modes;
		_currentMode = modes[0];
	}

	public IReadOnlyList<TMode> Modes => _modes;

	public TMode CurrentMode
	{
		get => _currentMode;
		set
		{
			if (Array.IndexOf(_modes, value) < 0)
				throw new ArgumentOutOfRangeException(nameof(value), value, "Not one of this manager's modes");

			if (EqualityComparer<TMode>.Default.Equals(_currentMode, value))
				return;

			_currentMode = value;
			Owner.ModeChanged();
		}
	}

	public override void NextMode()
		=> CurrentMode = _modes[(Array.IndexOf(_modes, _currentMode) + 1) % _modes.Length];
}
