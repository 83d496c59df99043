using System;

using System.Windows;

namespace BriroZo.Wpf.Undo
{
	/// <summary>A static class containing methods for extending the WindowsPresentationFramework.UIElement class</summary>
	public static class UIElementExtensions_WpfUndoManager
	{
		/// <summary>
		/// Unlike WpfUndoManager.GetUndoManager, this throws when no enclosing scope supplies a
		/// manager.
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		public static WpfUndoManager GetUndoManager(this UIElement uiElement) =>
			(WpfUndoManager)uiElement.GetValue(WpfUndoManager.UndoManagerProperty) ?? throw new InvalidOperationException("No WpfUndoManager in scope");
	}
}
