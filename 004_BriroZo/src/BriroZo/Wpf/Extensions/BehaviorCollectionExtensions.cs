/*
 * Finds the first behavior of a given type in a XAML behavior collection, either directly or
 * through a Try pattern.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Xaml.Behaviors;
using Microsoft.Xaml.Behaviors.Core;

namespace BriroZo.Wpf.Extensions;

public static class BehaviorCollectionExtensions
{
    public static T? FirstOrDefault<T>(this BehaviorCollection behaviors) where T : Behavior
    {
        return behaviors.OfType<T>().FirstOrDefault();
    }
    
    /// <summary>
    /// Wraps FirstOrDefault in the Try pattern; NotNullWhen lets callers use the out value without
    /// a null check once true is returned.
    /// </summary>
    public static bool TryFindFirst<T>(this BehaviorCollection behaviors, [NotNullWhen(true)] out T? behavior) where T : Behavior
    {
        behavior = behaviors.FirstOrDefault<T>();
        return behavior is not null;
    }
}
