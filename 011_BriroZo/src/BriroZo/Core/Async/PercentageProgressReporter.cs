/*
 * Wraps a message and an optional completion percentage in a PercentageProgressReport record. It
 * hands the record to the base reporter, which checks for cancellation before the handler runs.
 */
using System;

namespace BriroZo.Core.Async;

public sealed class PercentageProgressReporter : ProgressReporter<PercentageProgressReport>
{
    public PercentageProgressReporter(Action<PercentageProgressReport> progressHandler) : base(progressHandler) { }

    public void Report(string message, double? percentComplete = default)
    {
        var report = new PercentageProgressReport(message, percentComplete);
        this.Report(report);
    }
}

public record PercentageProgressReport(string Message, double? PercentComplete);
