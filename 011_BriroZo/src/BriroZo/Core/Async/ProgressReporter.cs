/*
 * Extends System.Progress so that every report first checks an optional cancellation token, which
 * may be null. A cancelled token makes the reporting thread throw OperationCanceledException
 * before anything is posted. The public Report goes through the IProgress interface so that check
 * is applied.
 */
using System;
using System.Threading;

namespace BriroZo.Core.Async;

public class ProgressReporter<TProgressReport> : System.Progress<TProgressReport>
{
    public ProgressReporter(Action<TProgressReport> progressHandler) : base(progressHandler) { }

    public CancellationToken? CancellationToken { get; set; }

    protected override void OnReport(TProgressReport progressReport)
    {
        CancellationToken?.ThrowIfCancellationRequested();
        base.OnReport(progressReport);
    }

    public void Report(TProgressReport progressReport) => ((IProgress<TProgressReport>)this).Report(progressReport);
}
