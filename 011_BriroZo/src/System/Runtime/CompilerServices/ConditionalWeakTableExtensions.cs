using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

public static class ConditionalWeakTableExtensions
{
	// Returns 'default' if the value doesn't exist instead of adding it to the table.
	public static TValue? GetValueIfExists<TWeakKey, TValue>(this ConditionalWeakTable<TWeakKey, TValue> conditionalWeakTable,
															TWeakKey weakKey) // The key used only for this method call (does not get cached in the table)
		where TWeakKey : class
		where TValue : class
	{
		// TryGetValue never adds an entry, unlike GetValue or GetOrCreateValue.
		return conditionalWeakTable.TryGetValue(weakKey, out TValue? value) ? value : null;
	}
}
