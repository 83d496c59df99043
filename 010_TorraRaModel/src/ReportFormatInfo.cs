/*
 * Attaches a display name and description to each ReportFormat value, with single item as the
 * default. GetInfo builds a new record on each call and throws ReportFormatException for any value
 * other than the two it handles; only the multi-item format requires an item type.
 */
using System.ComponentModel;

namespace TorraRa.Model;

public record ReportFormatInfo(ReportFormat Format, string DisplayName, string Description)
{
	public static ReportFormatInfo[] All { get; } =
	[
		ReportFormat.SingleItem.GetInfo(),
		ReportFormat.MultiItem.GetInfo()
	];

	public static ReportFormatInfo Default { get; } = ReportFormat.SingleItem.GetInfo();

	public bool RequiresItemType => Format == ReportFormat.MultiItem;
}

public static class ReportFormatExtensions
{
	public static ReportFormatInfo GetInfo(this ReportFormat format) =>
		format switch
		{
			ReportFormat.SingleItem => new(format, "Single Item", "The Report represents a single item."),
			ReportFormat.MultiItem => new(format, "Multiple Items", "The report contains multiple items."),
			_ => throw new ReportFormatException(format)
		};
}

public class ReportFormatException(ReportFormat format) : InvalidEnumArgumentException(nameof(format), (int)format, typeof(ReportFormat))
{ }
