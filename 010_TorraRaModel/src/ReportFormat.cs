/*
 * Two report layouts: a single item or multiple items.
 */
namespace TorraRa.Model;

public enum ReportFormat
{
    SingleItem,
    MultiItem
}
