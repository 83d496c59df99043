/*
 * Helpers for code-built data bindings and for visual tree searches. The SetBinding overloads
 * build a Binding whose path names a dependency property on a source object, attach it to the
 * target and return it; the bulk variant applies one such binding per shared property. Searches
 * walk the visual tree lazily: upward through EnumerateAncestors, which FindAncestorOfType
 * filters, or downward depth-first through the children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class DependencyObjectExtensions
{
	public static Binding SetBinding(this DependencyObject targetObject, DependencyProperty sharedDependencyProperty, DependencyObject sourceObject,
		BindingMode bindingMode = BindingMode.TwoWay, UpdateSourceTrigger updateSourceTrigger = UpdateSourceTrigger.PropertyChanged, IValueConverter? converter = null,
		object? converterParameter = null)
	{
		// The same property is used on both sides. The defaults give two-way updates pushed on
		// every change.
		return SetBinding(targetObject, sharedDependencyProperty, sourceObject, sharedDependencyProperty, bindingMode, updateSourceTrigger, converter, converterParameter);
	}

	public static Binding SetBinding(this DependencyObject targetObject, DependencyProperty targetDependencyProperty, DependencyObject sourceObject, DependencyProperty sourceDependencyProperty,
		BindingMode bindingMode = BindingMode.TwoWay, UpdateSourceTrigger updateSourceTrigger = UpdateSourceTrigger.PropertyChanged, IValueConverter? converter = null, object? converterParameter = null)
	{
		Binding binding = new()
		{
			Source = sourceObject,
			Path = new PropertyPath(sourceDependencyProperty),
			Mode = bindingMode,
			UpdateSourceTrigger = updateSourceTrigger,
			Converter = converter,
			ConverterParameter = converterParameter
		};

		BindingOperations.SetBinding(targetObject, targetDependencyProperty, binding);

		return binding;
	}

	public static void SetMultipleBindings(this DependencyObject targetObject, DependencyObject sourceObject, params DependencyProperty[] sharedDependencyProperties)
	{
		SetMultipleBindings(targetObject, sourceObject, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, sharedDependencyProperties);
	}

	public static void SetMultipleBindings(this DependencyObject targetObject, DependencyObject sourceObject,
		BindingMode bindingMode, UpdateSourceTrigger updateSourceTrigger, params DependencyProperty[] sharedDependencyProperties)
	{
		foreach (DependencyProperty affectedDependencyProperty in sharedDependencyProperties)
			SetBinding(targetObject, affectedDependencyProperty, sourceObject, bindingMode, updateSourceTrigger);
	}

	public static void ResetBinding(this DependencyObject dependencyObject, DependencyProperty property)
	{
		// The property must already carry a binding, since the expression is used without a null
		// check. This call pulls the source value into the target, overwriting the target's
		// current value.
		BindingExpressionBase bindingExpressionBase = BindingOperations.GetBindingExpressionBase(dependencyObject, property);
		bindingExpressionBase.UpdateTarget();
	}

	public static void UpdateBinding(this DependencyObject dependencyObject, DependencyProperty property)
	{
		// This is the reverse of ResetBinding: it pushes the target's value into the source, which
		// matters when the binding's trigger has not fired yet.
		BindingExpressionBase bindingExpressionBase = BindingOperations.GetBindingExpressionBase(dependencyObject, property);
		bindingExpressionBase.UpdateSource();
	}

	public static IEnumerable<DependencyObject> EnumerateAncestors(this DependencyObject child, bool includeSelf = false)
	{
		if (includeSelf)
			yield return child;

		// The walk stops after the root, whose parent is null. Nothing is read until the sequence
		// is enumerated.
		DependencyObject? ancestor = VisualTreeHelper.GetParent(child);
		while (ancestor != null)
		{
			yield return ancestor;

			ancestor = VisualTreeHelper.GetParent(ancestor);
		}
	}

	public static T? FindAncestorOfType<T>(this DependencyObject child, bool includeSelf = false, object? stopAtObject = null)
		where T : class
	{
		foreach (DependencyObject ancestor in child.EnumerateAncestors(includeSelf))
		{
			// The type test runs before the stop test, so stopAtObject is still returned if it is
			// a T. Ancestors above it are never examined, and the comparison is by reference.
			if (ancestor is T foundAncestor)
				return foundAncestor;

			if (ancestor == stopAtObject)
				break;
		}

		return null;
	}

	public static IEnumerable<T> FindChildrenOfType<T>(this DependencyObject? parent, string? childName = null)
		where T : DependencyObject
	{
		if (parent is null)
			yield break;

		int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
		for (int i = 0; i < childrenCount; i++)
		{
			DependencyObject childObject = VisualTreeHelper.GetChild(parent, i);

			// When a name is given, only FrameworkElement children can match, because other
			// elements yield a null name. Recursion continues below a match, so nested matches
			// follow their parent in the results.
			if (childObject is T childOfType && (childName is null || (childObject as FrameworkElement)?.Name == childName))
				yield return childOfType;

			// Children at every depth are checked against the name.
			foreach (T result in childObject.FindChildrenOfType<T>(childName))
				yield return result;
		}
	}

	public static FrameworkElement? FindChildByName(this DependencyObject parent, string name)
	{
		int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
		for (int i = 0; i < childrenCount; i++)
		{
			DependencyObject childObject = VisualTreeHelper.GetChild(parent, i);
			// Each child is tested before its own descendants. A deep match inside the first child
			// therefore wins over a direct child further along.
			if (childObject is FrameworkElement foundElement && foundElement.Name == name)
				return foundElement;

			FrameworkElement? possibleFoundDescendant = childObject.FindChildByName(name);
			if (possibleFoundDescendant is not null)
				return possibleFoundDescendant;
		}

		return null;
	}

	[DebuggerHidden]
	public static void ClearValues(this DependencyObject dObj, params object[] properties)
	{
		// Values are cleared in order. An entry of any other kind throws, but only after the
		// earlier entries have already been cleared.
		foreach (object property in properties)
		{
			switch (property)
			{
				case DependencyProperty dp:
					dObj.ClearValue(dp);
					break;
				case DependencyPropertyKey dpk:
					dObj.ClearValue(dpk);
					break;
				default:
					throw new ArgumentOutOfRangeException(paramName: nameof(properties), actualValue: property,
						message: $"Value is not a {nameof(DependencyProperty)} or {nameof(DependencyPropertyKey)} object.");
			}
		}
	}
}
