/*
 * Three scope values; Global, the first, is the enum's default.
 */
namespace TorraRa.Model.Printing;

public enum ReportSectionScope
{
    Global,
    Library,
    Report
}
