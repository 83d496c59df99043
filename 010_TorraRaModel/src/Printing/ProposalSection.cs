/*
 * Describes the proposal section, an estimate-based section flagged by IsProposal, with optional
 * payment, validity, terms and signatory text. Each text setter trims its value and stores blanks
 * as null. The Generator passes isProposal: true to GetAddConflictMessage to get any message about
 * adding this section.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;

namespace TorraRa.Model.Printing;

[BriroZo.Core.Json.TypePersistenceKey("proposal")]
public sealed class ProposalSection : EstimateSectionBase
{
    public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<ProposalSection>(manager)
    {
        public override string DisplayName => DefaultDisplayName;

        public override string? AddConflictMessage => GetAddConflictMessage(ManagedReportSections, isProposal: true);

        protected override ReportSectionInfo GenerateSection() => new ProposalSection();
    }

    public static readonly string DefaultDisplayName = "Proposal";

    public override string DisplayName => DefaultDisplayName;

    public override bool IsProposal => true;

    protected override string DefaultHeading => DefaultDisplayName;


    public string? PaymentTerms
    {
        get => GetProperty((string?)null);
        set => SetProperty(value?.TrimToNull());
    }

    public string? ValidFor
    {
        get => GetProperty((string?)null);
        set => SetProperty(value?.TrimToNull());
    }

    public string? TermsAndConditions
    {
        get => GetProperty((string?)null);
        set => SetProperty(value?.TrimToNull());
    }

    /// <summary>
    /// Kept as one multiline string; GetSignatoryNames splits it on '\n', trims each line and drops
    /// empty ones, so "A\r\n  \nB " yields "A" and "B", with the trim also removing the '\r' of
    /// Windows line endings.
    /// </summary>
    public string? Signatories
    {
        get => GetProperty((string?)null);
        set => SetProperty(value?.TrimToNull());
    }

    /// <summary>
    /// Names from the multiline Signatories field, one per non-blank line.
    /// </summary>
    public IEnumerable<string> GetSignatoryNames()
        => (Signatories ?? "").Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0);
}
