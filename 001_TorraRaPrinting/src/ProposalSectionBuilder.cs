/*
 * Turns the estimate section builder into a proposal. Its overrides give header lines for the date
 * and validity period, put the proposal ID on the right, and add what follows the table: payment
 * terms, terms and conditions, a disclaimer and signature blocks.
 */
using System.Linq;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;

namespace TorraRa.Printing
{
    public class ProposalSectionBuilder : EstimateSectionBuilderBase
    {
        public ProposalSectionBuilder(ReportBuilder reportBuilder, NarrativesViewModel narrativesViewModel, ProposalSection sectionInfo) 
            : base(reportBuilder, narrativesViewModel, sectionInfo)
        {
        }

        /// <summary>
        /// The constructor only accepts a ProposalSection, so this cast of the base setting holds.
        /// </summary>
        private ProposalSection SectionInfo => (ProposalSection)base.SectionInfo;

        protected override (string, string)[] GetHeaderLines(TorraRa.Model.Estimate estimate)
        {
            var dateLine = GetDateLine();
            var validUntilLine = ("Valid For", SectionInfo.ValidFor);
            return [dateLine, validUntilLine];
        }
        protected override (string, string) GetRightHeaderLine(Estimate estimate) => ("Proposal ID", estimate.ProposalId);

        protected override void AddAfterTable(Estimate estimate)
        {
            AddLabeledText("Payment Terms", SectionInfo.PaymentTerms, true);
            AddLabeledText("Proposal Terms and Conditions", SectionInfo.TermsAndConditions, false);
            AddDisclaimer();
            AddSignatureBlocks();
        }

        private void AddSignatureBlocks()
        {
            // When there are no signatories, no table is added at all.
            var signatoryNames = SectionInfo.GetSignatoryNames().ToList();
            if (signatoryNames.Count == 0)
            {
                return;
            }

            var table = Section.AddTable();
            table.Borders.Visible = false;
            table.KeepTogether = true;
            SetCellPadding(table);

            var dateColWidth = Unit.FromInch(2.0);
            var gapColWidth = Unit.FromInch(0.4);
            // The name column takes whatever width is left: with 7in of content it gets 7 − 2.0 −
            // 0.4 = 4.6in.
            var namecolWidth = ContentWidth - dateColWidth - gapColWidth;
            table.AddColumn(namecolWidth);
            table.AddColumn(gapColWidth);
            table.AddColumn(dateColWidth);

            // Each signatory adds two rows: a 0.4in spacer for the signature, then the line row
            // with the name on the left and "Date" on the right, with the middle column left empty
            // as a gap.
            foreach (var name in signatoryNames)
            {
                // extra space above for the signature
                table.AddRow().Height = Unit.FromInch(0.4);
                var row = table.AddRow();
                AddSignatureLine(row.Cells[0], name);
                AddSignatureLine(row.Cells[2], "Date");

            }
            // Keeping the first row with all the rows after it, along with KeepTogether, keeps the
            // whole signature block on one page.
            table.Rows[0].KeepWith = table.Rows.Count - 1;
        }

        private static void AddSignatureLine(Cell cell, string label)
        {
            // The top border of the cell is the line to sign on, and the label prints beneath it.
            cell.Borders.Top.Visible = true;
            cell.Borders.Top.Color = Colors.Black;
            cell.Borders.Top.Width = Unit.FromInch(0.01);
            cell.BuildParagraph().AddText(label).RemoveSpacing();
        }
    }
}
