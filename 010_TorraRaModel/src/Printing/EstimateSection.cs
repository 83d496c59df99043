/*
 * The non-proposal estimate section, with a budgeting disclaimer by default and "Estimate" as both
 * its display name and its default heading. Its Generator returns a conflict message when the
 * managed sections already contain a proposal, because one preset may not hold both kinds.
 */
using BriroZo.Core.Json;

namespace TorraRa.Model.Printing;

[TypePersistenceKey("estimate")]
public sealed class EstimateSection : EstimateSectionBase
{
	public static readonly string DefaultDisplayName = "Estimate";
	public static readonly string DefaultDisclaimer =
		"The estimates provided herein are approximations offered as a courtesy for budgeting purposes only. " +
		"They are not bids or quotes for work to be performed. Actual costs may vary significantly. We recommend " +
		"obtaining quotes from licensed contractors prior to undertaking any repairs or improvements.";

	public EstimateSection(string? disclaimer = default)
	{
		// A null argument takes the default disclaimer; blank text is stored as null by the base
		// setter.
		Disclaimer = disclaimer ?? DefaultDisclaimer;
	}

	public sealed class Generator(ReportSectionGeneratorManager manager) : ReportSectionGenerator<EstimateSection>(manager)
	{
		public override string DisplayName => DefaultDisplayName;

		public override string? AddConflictMessage => EstimateSectionBase.GetAddConflictMessage(ManagedReportSections, false);
	
		protected override ReportSectionInfo GenerateSection() => new EstimateSection();
	}

	public override string DisplayName => DefaultDisplayName;

	public override bool IsProposal => false;

	protected override string DefaultHeading => DefaultDisplayName;
}
