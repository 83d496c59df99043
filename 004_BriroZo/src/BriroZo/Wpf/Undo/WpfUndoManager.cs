/*
 * An attached IsUndoScope flag turns an element into an undo scope. Setting it to true creates a
 * new manager, stores it in a read-only attached property that descendants inherit, and adds the
 * manager's Undo and Redo command bindings to that element. Setting it to false removes those
 * bindings and clears the stored manager. The handlers mark command events as handled only when
 * undo or redo is possible, so otherwise the routed command keeps travelling to enclosing
 * elements.
 */
using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.Undo
{
	public class WpfUndoManager : Core.Undo.UndoManager
	{
		public static readonly DependencyProperty IsUndoScopeProperty = DependencyProperty.RegisterAttached("IsUndoScope",
			typeof(bool), typeof(WpfUndoManager), new FrameworkPropertyMetadata(false, IsUndoScope_Changed));

		[AttachedPropertyBrowsableForType(typeof(UIElement))] public static bool GetIsUndoScope(UIElement uIElement) => (bool)uIElement.GetValue(IsUndoScopeProperty);

		public static void SetIsUndoScope(UIElement uIElement, bool value) => uIElement.SetValue(IsUndoScopeProperty, value);
		static void IsUndoScope_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			var target = (UIElement)sender;
			var isUndoScope = (bool)e.NewValue;

			// The property inherits, so this can return a manager from an ancestor scope, or null
			// when no scope encloses the element.
			var wpfUndoManager = GetUndoManager(target);

			// The old manager's bindings are removed first so that they do not stay on the element
			// next to the new manager's bindings.
			wpfUndoManager?.DetachCommandBindings(target);

			if(isUndoScope)
			{
				var newWpfUndoManager = new WpfUndoManager();
				// The property is read-only, so its value can only be set through the private key.
				SetUndoManager(target, newWpfUndoManager);
				newWpfUndoManager.AttachCommandBindings(target);
			}
			else
			{
				// Clearing the local value lets the element inherit an ancestor's manager again,
				// if there is one.
				target.ClearValue(UndoManagerPropertyKey);
			}
		}
		/// <summary>
		/// The Inherits option passes a scope's manager down the element tree, which lets
		/// GetUndoManager on a nested control find it.
		/// </summary>
		static readonly DependencyPropertyKey UndoManagerPropertyKey = DependencyProperty.RegisterAttachedReadOnly("UndoManager",
			typeof(WpfUndoManager), typeof(WpfUndoManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty UndoManagerProperty = UndoManagerPropertyKey.DependencyProperty;

		[AttachedPropertyBrowsableForType(typeof(UIElement))] public static WpfUndoManager GetUndoManager(UIElement uiElement) => (WpfUndoManager)uiElement.GetValue(UndoManagerProperty);
		static void SetUndoManager(UIElement uiElement, WpfUndoManager value) => uiElement.SetValue(UndoManagerPropertyKey, value);

		public WpfUndoManager()
		{
			UndoCommandBinding = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
			RedoCommandBinding = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
		}

		public CommandBinding UndoCommandBinding { get; }

		public CommandBinding RedoCommandBinding { get; }

		void AttachCommandBindings(UIElement target) => target.CommandBindings.AddMany(UndoCommandBinding, RedoCommandBinding);

		void DetachCommandBindings(UIElement target) => target.CommandBindings.RemoveMany(UndoCommandBinding, RedoCommandBinding);

		void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// When nothing can be undone the event is left unhandled, so CanExecute stays false
			// here and the query can still reach an outer binding.
			if(CanUndo)
			{
				e.CanExecute = true;
				e.Handled = true;
			}
		}
		void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The check is repeated because Executed can be raised without an earlier CanExecute
			// query.
			if(CanUndo)
			{
				Undo();
				e.Handled = true;
			}
		}
		void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if(CanRedo)
			{
				e.CanExecute = true;
				e.Handled = true;
			}
		}

		void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if(CanRedo)
			{
				Redo();
				e.Handled = true;
			}
		}
	}
}
