/*
 * Finds the first attached behavior of a given type, and TryFindFirst puts that nullable lookup
 * into the try pattern.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.Xaml.Behaviors;

namespace BriroZo.Wpf.Extensions;

public static class BehaviorCollectionExtensions
{
	public static T? FirstOrDefault<T>(this BehaviorCollection behaviors) where T : Behavior
		=> behaviors.OfType<T>().FirstOrDefault();

	public static bool TryFindFirst<T>(this BehaviorCollection behaviors, [NotNullWhen(true)] out T? behavior)
		where T : Behavior
	{
		behavior = behaviors.FirstOrDefault<T>();
		// A match of type T is never null, so a non-null result means one was found.
		return behavior is not null;
	}
}
