/*
 * Gathers validation messages from an IDataErrorInfo by querying its indexer with every public
 * property name, plus the object-level Error, and keeps only non-blank results.
 */
namespace System;

public static class IDataErrorInfoExtensions
{
	public static string[] GetErrors(this ComponentModel.IDataErrorInfo item)
	{
		return item.GetType()
			.GetProperties()
			.Select(p => p.Name)
			.ToArray()
			.Select(p => item[p])
			.Append(item.Error)
			.Where(e => !string.IsNullOrWhiteSpace(e))
			.ToArray();
	}

	public static string? GetErrorText(this ComponentModel.IDataErrorInfo item)
	{
		// Repeated messages appear once, and the rest are joined with newline separators.
		return item.GetErrors()
			.Distinct()
			.Join("\n")
			.TrimToNull();
	}
}
