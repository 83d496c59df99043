namespace TorraRa.Model.Printing;

/// <summary>
/// Defines the scope levels for print section visibility.
/// </summary>
public enum ReportSectionScope
{
    /// <summary>
    /// Global scope - visibility applies to all reports by default.
    /// </summary>
    Global,

    /// <summary>
    /// Library scope - visibility can be overridden at the library level.
    /// </summary>
    Library,

    /// <summary>
    /// Report scope - visibility can be overridden at the report level.
    /// </summary>
    Report
}
