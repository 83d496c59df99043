/*
 * Dims a window for the lifetime of the scope: the given owner, or else the active window, if it
 * implements ISupportsDimming. Dispose clears the dimming again.
 */
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;

namespace BriroZo.Wpf.Scopes;

public class DimmingScope : IDisposable
{
	public DimmingScope(Window owner = null)
	{
		SupportsDimming = (owner ?? Application.Current.GetActiveWindow()) as ISupportsDimming;

		if (SupportsDimming != null)
			SupportsDimming.IsDimmed = true;
	}

	public ISupportsDimming SupportsDimming { get; }

	public void Dispose()
	{
		if (SupportsDimming != null)
			SupportsDimming.IsDimmed = false;
	}
}
