using System.Diagnostics.CodeAnalysis;
using BriroZo.Wpf.Converters;
using TorraRa.Model;

namespace TorraRa.Wpf.Converters;

/// <summary>
/// Convert a Library, Report, or other Context to its title text, which general includes "Library:"
/// or "Report:" as a prefix, since we sometimes have windows with both open.
/// </summary>
public class ContextTitleConverter : ConverterBase
{
	[return: NotNullIfNotNull(nameof(context))]
	public static string? TitleFor(Context? context)
	{
		// Library and Report must come before the catch-all { } arm, or they would get the bare
		// name. Null in gives null out.
		return context switch
		{
			Library library => $"Library: {library.Name}",
			Report report => $"Report: {report.Name}",
			{ } => context.Name,
			_ => null
		};
	}

	/// <summary>
	/// A value that is not a Context yields null.
	/// </summary>
	protected override object? Convert(object? value) => TitleFor(value as Context);
}
