namespace TorraRa.Model;

/// <summary>
/// Provides extension methods for the <see cref="ReportFormat"/> enu.
/// </summary>
public static class ReportFormatExtensions
{
    /// <summary>
    /// Get the info for the specified <see cref="ReportFormat"/> enum.
    /// </summary>
    /// <param name="format">The format being normalized.</param>
    /// <returns>The <see cref="ReportFormatInfo"/>.</returns>
    /// <exception cref="ReportFormatException"></exception>
    public static ReportFormatInfo GetInfo(this ReportFormat format)
    {
        // Any unlisted value, such as a cast integer, throws ReportFormatException instead of
        // returning a default.
        return format switch
        {
            ReportFormat.SingleItem => new(format, "Single Item", "The Report represents a single item."),
            ReportFormat.MultiItem => new(format, "Multiple Items", "The report contains multiple items."),
            _ => throw new ReportFormatException(format)
        };
    }
}
