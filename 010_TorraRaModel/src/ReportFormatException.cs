using System.ComponentModel;

namespace TorraRa.Model;

/// <summary>
/// Represents an exception that is thrown when an invalid enum value is passed to a
/// method or property expecting a <see cref="ReportFormat"/> enumition.
/// </summary>
/// <param name="format">The format.</param>
public class ReportFormatException(ReportFormat format) : InvalidEnumArgumentException(nameof(format), (int)format, typeof(ReportFormat))
{ }
