/*
 * Wraps the handle from GetWindowHandle in a Win32Window for WinForms calls that take an
 * IWin32Window, or returns null when there is no handle.
 */
using System.Windows.Forms;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static partial class VisualExtensions
{
    public static IWin32Window? GetWin32Window(this Visual visual)
    {
        var result = visual.GetWindowHandle();
        if (result == null)
        {
            return null;
        }
        return new Win32Window(result.Value);
    }
}
