/*
 * Wraps a raw window handle so it can be passed where WinForms expects an IWin32Window.
 */
using System;

namespace System.Windows.Forms;

public class Win32Window : IWin32Window
{
    public Win32Window(nint handle)
    {
        Handle = handle;
    }

    public nint Handle { get; }
}
