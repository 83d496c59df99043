namespace TorraRa.Model;

/// <summary>
/// Specifies the available report formats for content output.
/// </summary>
/// <remarks>Use this enumeration to indicate whether a report should contain a single item or multiple items.
/// The selected format determines how report data is structured and presented in the output.</remarks>
public enum ReportFormat
{
    /// <summary>
    /// SingleItem is 0, so an unset ReportFormat reads as SingleItem.
    /// </summary>
    SingleItem,
    MultiItem
}
