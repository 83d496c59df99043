/*
 * Specializes the shared estimate section builder so that its AddAfterTable hook adds the
 * disclaimer after the estimate table.
 */
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;

namespace TorraRa.Printing;

public class EstimateSectionBuilder(ReportBuilder reportBuilder, NarrativesViewModel narrativesViewModel, EstimateSection sectionInfo) 
	: EstimateSectionBuilderBase(reportBuilder, narrativesViewModel, sectionInfo)
{
	private EstimateSection SectionInfo => (EstimateSection)base.SectionInfo;

	protected override void AddAfterTable(Estimate estimate) => AddDisclaimer();
}
