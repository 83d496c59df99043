/*
 * Dims a window for the lifetime of a using block. The constructor sets IsDimmed on the given
 * window, or on the active window, if that window implements ISupportsDimming. Dispose clears
 * IsDimmed again.
 */
using System;
using System.Windows;
using BriroZo.Core.Interfaces;

namespace BriroZo.Wpf.Scopes;

public class DimmingScope: IDisposable
{
    public DimmingScope(Window owner = null)
    {
        SupportsDimming = (owner ?? Application.Current.GetActiveWindow()) as ISupportsDimming;
        if (SupportsDimming != null)
        {
            SupportsDimming.IsDimmed = true;
        }
    }

    public ISupportsDimming SupportsDimming { get ; }

    public void Dispose()
    {
        if (SupportsDimming != null)
        {
            SupportsDimming.IsDimmed = false;
        }
    }
}
