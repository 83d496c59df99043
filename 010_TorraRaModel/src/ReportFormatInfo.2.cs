namespace TorraRa.Model;

/// <summary>
/// Pairs a report format with its display text; ItemType is required only for MultiItem.
/// </summary>
public record ReportFormatInfo(ReportFormat Format, string DisplayName, string Description)
{
    /// <summary>
    /// Indicates whether a <see cref="ItemType"/> is required for the current <see cref="Format"/>.
    /// </summary>
    public bool RequiresItemType => Format == ReportFormat.MultiItem;

    /// <summary>
    /// A new ReportFormat value must be added here and to GetInfo, or GetInfo throws.
    /// </summary>
    public static ReportFormatInfo[] All { get; } = [ ReportFormat.SingleItem.GetInfo(), ReportFormat.MultiItem.GetInfo() ];

    public static ReportFormatInfo Default { get; } = ReportFormat.SingleItem.GetInfo();
}
