/*
 * Finds the native window handle behind a visual and wraps it for Windows Forms APIs. A Window
 * gets its handle created if needed. Other visuals resolve through their presentation source and
 * give null when not shown in one.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;

namespace BriroZo.Wpf;

public static class VisualExtensions
{
	public static IntPtr? GetWindowHandle(this Visual visual)
	{
		if (visual is Window window)
		{
			WindowInteropHelper windowInteropHelper = new(window);
			return windowInteropHelper.EnsureHandle();
		}

		if (PresentationSource.FromVisual(visual) is HwndSource hwndSource)
			return hwndSource.Handle;

		return null;
	}

	public static System.Windows.Forms.IWin32Window? GetWin32Window(this Visual visual)
	{
		IntPtr? visualWindowHandle = visual.GetWindowHandle();
		return visualWindowHandle.HasValue ? new System.Windows.Forms.Win32Window(visualWindowHandle.Value) : null;
	}
}
