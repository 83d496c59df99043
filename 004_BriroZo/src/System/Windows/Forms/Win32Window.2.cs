/*
 * Wraps a raw window handle in the WinForms IWin32Window interface.
 */
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public class Win32Window : IWin32Window
    {
        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
