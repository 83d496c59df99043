/*
 * Renders an estimate or proposal into a MigraDoc section and provides pre-print checks for print
 * configurations that contain such a section. Build first confirms that the section applies to the
 * report and that EstimateViewModel returns a printable estimate. It then adds the heading, an
 * optional title, labeled header lines, an optional overview, the item table and whatever a
 * derived class adds after the table. All item groups and totals share one table whose column
 * count depends on ShowNarrativeNumbers, so the column index math in AddBoxedRow, SetCellTexts and
 * the totals rows all derives from DescriptionColumn and ColumnCount. The two static checks build
 * their own NarrativesViewModel from the report instead of using a builder instance.
 */
using System.Globalization;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing.ViewModel;
using Color = MigraDoc.DocumentObjectModel.Color;
using TextFormat = BriroZo.Printing.TextFormat;
using Unit = MigraDoc.DocumentObjectModel.Unit;

namespace TorraRa.Printing;

/// <summary>Base section builder for <see cref="TorraRa.Model.ReportType.Estimate"/> and <see
/// cref="TorraRa.Model.ReportType.Proposal"/> reports.</summary>
/// <remarks><para>Returns whether an <see cref="TorraRa.Model.Printing.EstimateSectionBase"/> can
/// be printed for the current report, and applies that result when <see
/// cref="SectionBuilder.Build"/> runs.</para></remarks>
public abstract class EstimateSectionBuilderBase(
    ReportBuilder reportBuilder,
    NarrativesViewModel narrativesViewModel,
    EstimateSectionBase sectionInfo) : SectionBuilder(reportBuilder, true, false)
{
    /// <summary>
    /// Captured from the primary constructor so Build can ask EstimateViewModel for the printable
    /// estimate; the static checks create their own instance instead.
    /// </summary>
    private NarrativesViewModel narrativesViewModel = narrativesViewModel;

    /// <summary>The section to print.</summary>
    protected EstimateSectionBase SectionInfo { get; } = sectionInfo;

    /// <summary>Returns a message describing a missing tax rate, or <see langword="null"/> if there
    /// is no issue.</summary>
    /// <remarks><para>Produces a message when the report requires a tax rate (at least one
    /// <see cref="TorraRa.Model.Printing.EstimateSectionBase"/> would print for the report), but
    /// the report's tax rate has not been specified (<see cref="TorraRa.Model.Estimate.TaxRate"/>
    /// is <see langword="null"/>), <i>and</i> the estimate includes taxable items.</para></remarks>
    public static string? GetMissingTaxRateError(PrintConfiguration printConfiguration)
    {
        // Each condition narrows the case: the context must be a Report, its estimate must lack a
        // tax rate, and some estimate section in the configuration must apply to that report. Only
        // then are the view models built.
        if (printConfiguration.Context is Report report
            && report.Estimate.TaxRate is null
            && printConfiguration.ReportSections.OfType<EstimateSectionBase>()
                .Any(section => section.IsUsedBy(report)))
        {
            NarrativesViewModel narrativesViewModel = new(report, groupByType: true);
            EstimateViewModel? estimateViewModel =
                EstimateViewModel.GetPrintable(report, narrativesViewModel);

            // A null view model means nothing would print, so no message is returned even though
            // the rate is missing.
            if (estimateViewModel is not null && estimateViewModel.HasTaxableItems)
            {
                string documentName = estimateViewModel.Estimate.IsProposal ? "proposal" : "estimate";
                return $"This report doesn't have a tax rate set, "
                    + $"but its {documentName} includes taxable items.\r\n\r\n"
                    + "Set the tax rate in the Estimate / Proposal editor, then try again.";
            }
        }

        return null;
    }

    /// <summary>Returns the title and message of a warning to show when this print configuration's
    /// <see cref="EstimateSectionBase"/> section has a mismatch with the report's estimate/proposal
    /// type or contents, or <see langword="null"/> if there is no issue.</summary>
    /// <remarks><para>See also <see cref="SectionBuilder.GetMissingContextSectionWarning"/>.</para></remarks>
    public static (string Title, string Message)? GetEstimateSectionWarning(
        PrintConfiguration printConfiguration)
    {
        // Only the first estimate section in the configuration is checked; a missing report or
        // section yields no warning.
        Report? report = printConfiguration.Context as Report;
        EstimateSectionBase? section =
            printConfiguration.ReportSections.OfType<EstimateSectionBase>().FirstOrDefault();
        if (section is null || report is null)
            return null;

        string reportSectionType;
        string actualType;
        // The type named as the report's actual type is always the opposite of the section's,
        // because the message treats a failed IsUsedBy as the report being the other kind. For
        // example, a Proposal section names "Estimate" as the report's type.
        if (section.IsProposal)
        {
            reportSectionType = "Proposal";
            actualType = "Estimate";
        }
        else
        {
            reportSectionType = "Estimate";
            actualType = "Proposal";
        }

        if (!section.IsUsedBy(report))
        {
            return ($"Report Isn't a {reportSectionType}",
                $"This print preset has a {reportSectionType} section, "
                + $"but this report's type is set to {actualType}, "
                + $"so that section won't be printed."
                + $"\r\n\r\nTo print it, change the type to {reportSectionType} "
                + $"in the Estimate / Proposal editor.\r\n\r\nDo you want to continue?");
        }

        // Reached only when the section applies; a null from GetPrintable is reported as the
        // estimate or proposal having no included items.
        NarrativesViewModel narrativesViewModel = new(report, groupByType: true);
        if (EstimateViewModel.GetPrintable(report, narrativesViewModel) is null)
        {
            string label = reportSectionType; // "Estimate" or "Proposal"
            return ($"{label} Has No Items",
                $"This print preset has a {label} section, "
                + $"but this report's {label.ToLower()} has no included items, so that section won't be "
                + "printed.\r\n\r\nDo you want to continue?");
        }

        return null;
    }

    /// <inheritdoc />
    public override void Build()
    {
        // When the section doesn't apply or there is no printable estimate, nothing is added to
        // the document. The pattern also binds estimateViewModel for the rest of the method.
        if (!SectionInfo.IsUsedBy(ReportBuilder.Report)
            || EstimateViewModel.GetPrintable(ReportBuilder.Report, narrativesViewModel)
            is not { } estimateViewModel)
        {
            return;
        }

        Estimate estimate = estimateViewModel.Estimate;

        // The section is attached only after both checks pass, so an unprintable estimate leaves
        // no empty section in the document.
        ReportBuilder.Document.Sections.Add(Section);
        Paragraph headingParagraph = AddSectionHeader(SectionInfo.Heading, hiddenOnPage: false);
        // Only a title that TrimToNull doesn't reduce to null is printed.
        if (estimate.Title.TrimToNull() is { } title)
            AddTitle(headingParagraph, title);
        (string, string?)[] headerLines = GetHeaderLines(estimate);
        (string Label, string? Value) rightHeaderLine = GetRightHeaderLine(estimate);
        // Header lines with null values are dropped inside AddLabeledLines, and the right line is
        // appended only to the first line actually printed.
        AddLabeledLines(headerLines, rightHeaderLine);
        if (estimate.Overview.TrimToNull() is { } overview)
        {
            AddLabeledText("Overview", overview, isInlineWhenSingleLine: true);
            // Adds space below the overview's last paragraph (the inline one, or the text
            // paragraph in the multi-line case) before the table starts.
            Section.LastParagraph.Format.SpaceAfter = Unit.FromInch(0.15);
        }

        AddEstimateTable(estimateViewModel);
        AddAfterTable(estimate);
    }

    /// <summary>Adds any desired content after the estimate/proposal table.</summary>
    protected abstract void AddAfterTable(Estimate estimate);

    /// <summary>Generates the list of labels and their corresponding text values or <see
    /// langword="null"/> to not display a particular value under its particular label to use as the
    /// left header lines (except the first row of lines, which some implementations may display in
    /// the upper-right corner). Labels are not permitted to be <see langword="null"/>.</summary>
    protected virtual (string Label, string? Value)[] GetHeaderLines(Estimate estimate)
    {
        (string Label, string Value) dateLine = GetDateLine();
        // By default the header shows only the generation date; overrides can return more lines,
        // and the first printed line is the one that can carry the right header line.
        return [dateLine];
    }

    /// <summary>Returns the label and its corresponding text value or <see langword="null"/> to not
    /// display a particular value under the particular label to use as the right header line (which
    /// some implementations display in the upper-right corner of the document centered with the
    /// title if it exists, and some don't display it at all).</summary>
    protected virtual (string Label, string? Value) GetRightHeaderLine(Estimate estimate) =>
        ("", null);

    /// <summary>
    /// Formats today's date with the current culture's long date pattern, so the text depends on
    /// the machine's locale and on the day of printing.
    /// </summary>
    protected static (string Label, string Value) GetDateLine()
    {
        string dateString = DateTime.Today.ToString("D", CultureInfo.CurrentCulture);
        return ("Date Generated", dateString);
    }

    private void AddTitle(Paragraph headingParagraph, string title)
    {
        // The title takes only the font size from the section sub-header style; bold and centering
        // are applied here.
        Unit subFontSize = ReportBuilder.Styles.SectionSubHeader.ParagraphFormat.Font.Size;

        // Shrinks the gap under the heading to 0.05 in so the title sits close to it.
        headingParagraph.Format.SpaceAfter = Unit.FromInch(0.05);
        Section.BuildParagraph(title).Format(f =>
        {
            f.Font.Size = subFontSize;
            f.Font.Bold = true;
            f.Alignment = ParagraphAlignment.Center;
        });
    }

    /// <summary>
    /// Writes all header lines into one paragraph, separated by line breaks, each with a bold
    /// "Label: " prefix. A line whose value is null is skipped entirely, label included. The right
    /// line follows the first printed line after a tab and is pushed to the right margin by the tab
    /// stop set below.
    /// </summary>
    protected void AddLabeledLines(
        (string Label, string? Value)[] lines, (string Label, string? Value) rightLine = default)
    {
        const string labelColonSpace = ": ";

        ParagraphBuilder paragraphBuilder = Section.BuildParagraph();
        TextFormat labelFormat = new(Bold: true);
        // first becomes false only after a line is written, so leading null values don't consume
        // the right line; for values [null, "x"], the right line is appended after "x".
        bool first = true;
        paragraphBuilder.Format(f =>
        {
            f.SpaceBefore = Unit.FromInch(0.15);
            // A right-aligned tab stop at the full content width makes any text after AddTab end
            // at the right margin.
            f.TabStops.AddTabStop(ContentWidth, TabAlignment.Right);
        });
        foreach ((string label, string? value) in lines)
        {
            if (value is null)
                continue;

            if (!first)
            {
                paragraphBuilder.AddLineBreak(1);
            }
            string labelAndColon = $"{label}{labelColonSpace}";
            paragraphBuilder
                .AddText(labelAndColon, labelFormat)
                .AddText(value);
            // A right line whose value is null or trims to nothing is omitted, so the default ("",
            // null) prints nothing.
            if (first && rightLine.Value.TrimToNull() is { } rightValue)
            {
                paragraphBuilder.AddTab()
                    .AddText($"{rightLine.Label}{labelColonSpace}", labelFormat)
                    .AddText(rightValue);
            }

            first = false;
        }
    }

    /// <summary>
    /// Prints nothing when the section's disclaimer is null, because AddLabeledText returns early
    /// in that case.
    /// </summary>
    protected void AddDisclaimer()
    {
        AddLabeledText("Disclaimer", SectionInfo.Disclaimer);
    }

    /// <summary>
    /// Null text adds nothing. With isInlineWhenSingleLine set and text containing no newline, the
    /// bold label and the text share one paragraph; otherwise the bold label gets its own paragraph
    /// with KeepWithNext, so it stays with its text across a page break. For example, "Overview"
    /// with "Roof repair" prints "Overview: Roof repair" on one line.
    /// </summary>
    protected void AddLabeledText(string label, string? text, bool isInlineWhenSingleLine = false)
    {
        if (text is null)
            return;

        // Only '\n' is tested, so text containing "\r\n" also uses the block layout.
        if (isInlineWhenSingleLine && !text.Contains('\n'))
        {
            string labelAndColon = $"{label}: ";
            TextFormat labelFormat = new(Bold: true);
            Section.BuildParagraph()
                .Format(f => f.SpaceBefore = Unit.FromInch(0.15))
                .AddText(labelAndColon, labelFormat)
                .AddText(text);
            return;
        }

        Section.BuildParagraph(label).Format(f =>
        {
            f.Font.Bold = true;
            f.SpaceBefore = Unit.FromInch(0.15);
            f.KeepWithNext = true;
        });
        Section.BuildParagraph(text);
    }

    private void AddEstimateTable(EstimateViewModel estimateViewModel)
    {
        // Every group and the totals go into this one table, so column widths line up across
        // groups.
        Table table = AddItemColumnsTable();

        // Without root category groups, the items from every group and the general items are
        // merged into one untitled group with no subtotal row, followed by the totals.
        if (!estimateViewModel.HasRootCategoryGroups)
        {
            // Flat estimate (no categories): render one group containing all items.
            List<EstimateViewModel.EstimateItemViewModel> flatItems = estimateViewModel
                .SelectMany(group => group.Items)
                .Concat(estimateViewModel.GeneralItems)
                .ToList();
            AddItemGroup(table, null, flatItems, null, null);
            AddTotals(table, estimateViewModel);
            return;
        }

        foreach (EstimateViewModel.EstimateItemGroupViewModel categoryGroup in estimateViewModel)
        {
            AddItemGroup(
                table,
                categoryGroup.Title,
                categoryGroup.Items,
                categoryGroup.SubtotalLabel,
                categoryGroup.Subtotal);
        }
        // General items get a titled group with their own subtotal only when narrative items
        // exist; otherwise they appear as an untitled group without a subtotal, as in the flat
        // case.
        if (estimateViewModel.GeneralItems.Count is not 0)
        {
            if (estimateViewModel.HasNarrativeItems)
            {
                AddItemGroup(
                    table,
                    EstimateViewModel.GeneralItemsTitle,
                    estimateViewModel.GeneralItems,
                    EstimateViewModel.GeneralItemsSubtotalLabel,
                    estimateViewModel.GeneralSubtotal);
            }
            else
            {
                AddItemGroup(table, null, estimateViewModel.GeneralItems, null, null);
            }
        }

        AddTotals(table, estimateViewModel);
    }

    private Row AddColumnHeadingsRow(Table table, bool hasNumberedItems)
    {
        // Heading rows use the boxed side borders plus top and bottom rules and a light gray fill.
        Row columnHeadings = AddBoxedRow(table);
        columnHeadings.Format.Font.Bold = true;
        columnHeadings.Shading.Color = HeaderShading;
        SetBorder(columnHeadings.Borders.Top, RuleWidth);
        SetBorder(columnHeadings.Borders.Bottom, RuleWidth);

        // A null number heading makes SetCellTexts merge the number cell into the description
        // cell, so a group without numbered items shows no "#" heading.
        string? numberColumnHeadingText = hasNumberedItems ? "#" : null;

        SetCellTexts(columnHeadings, numberColumnHeadingText, "Item", "Quantity", "Unit Price", "Amount");
        return columnHeadings;
    }

    /// <summary>Adds a group of item rows, optionally under a bolded (left-aligned, full-width) group
    /// title.</summary>
    private void AddItemGroup(
        Table table,
        string? title,
        IReadOnlyList<EstimateViewModel.EstimateItemViewModel> itemViewModels,
        string? totalLabel,
        decimal? total)
    {
        // The title row spans every column through MergeRight, and KeepWith 2 keeps it on the page
        // with the headings row and the first item row. The negative left indent cancels the cell
        // padding so the title lines up with the table's left edge.
        if (title is not null)
        {
            Row titleRow = table.AddRow();
            titleRow.Format.Font.Bold = true;
            titleRow.KeepWith = 2;
            Cell titleCell = titleRow.Cells[0];
            titleCell.MergeRight = ColumnCount - 1;
            titleCell.Format.Alignment = ParagraphAlignment.Left;
            titleCell.Format.LeftIndent = -CellPadding;
            AddCellText(titleCell, title);
        }

        bool hasNumberedItems = itemViewModels.Any(
            itemViewModel => itemViewModel.NarrativeNumber is not null);
        Row headingsRow = AddColumnHeadingsRow(table, hasNumberedItems);
        // Keeps the headings on the same page as the first item row.
        headingsRow.KeepWith = 1;
        Row lastRow;
        // Starting from the headings row means an empty group still gets a bottom rule, drawn
        // under its headings.
        lastRow = headingsRow;
        foreach (EstimateViewModel.EstimateItemViewModel itemViewModel in itemViewModels)
        {
            EstimateItem estimateItem = itemViewModel.EstimateItem;
            Row itemRow = AddBoxedRow(table);
            // Quantity shows at most two decimals with no trailing zeros; for example, 2.50
            // becomes "2.5" and 3 becomes "3". Price and amount use the culture's currency format
            // with two decimals.
            string quantityText = estimateItem.Quantity
                .ToString("0.##", CultureInfo.CurrentCulture);
            string priceText = estimateItem.Price
                .ToString("C2", CultureInfo.CurrentCulture);
            string amountText = estimateItem.Amount
                .ToString("C2", CultureInfo.CurrentCulture);

            SetCellTexts(
                itemRow,
                itemViewModel.NarrativeNumber,
                estimateItem.Description,
                quantityText,
                priceText,
                amountText);
            lastRow = itemRow;
        }

        SetBorder(lastRow.Borders.Bottom, RuleWidth);

        // A subtotal row is added only when both a label and a value are given. The flat and
        // untitled groups pass null for both, so they get none.
        if (totalLabel is not null && total is { } totalValue)
        {
            Row totalRow = table.AddRow();
            totalRow.Format.Font.Bold = true;
            Cell totalLabelCell = totalRow.Cells[0];
            Cell totalValueCell = totalRow.Cells[ColumnCount - 1];
            // The label cell covers every column but the last, which holds the value; with five
            // columns, MergeRight is 3, so the label spans columns 0 to 3.
            totalLabelCell.MergeRight = ColumnCount - 2;
            totalLabelCell.Format.Alignment = ParagraphAlignment.Right;
            string totalText = totalValue.ToString("C2", CultureInfo.CurrentCulture);

            AddCellText(totalLabelCell, totalLabel);
            AddCellText(totalValueCell, totalText);
        }
    }

    private void AddTotals(Table table, EstimateViewModel estimateViewModel)
    {
        // A fixed-height empty row separates the items from the totals and is kept with the first
        // totals row.
        Row gapRow = table.AddRow();
        gapRow.Height = SummaryGap;
        gapRow.HeightRule = RowHeightRule.Exactly;
        gapRow.KeepWith = 1;
        List<Row> totalRows = [];

        decimal taxRate = estimateViewModel.Estimate.TaxRate ?? decimal.Zero;
        // Tax is shown only for a positive rate and at least one taxable item. A null rate counts
        // as zero, so the grand total is then just the subtotal and no Subtotal or Tax rows are
        // added.
        bool includesTax = taxRate > decimal.Zero && estimateViewModel.HasTaxableItems;
        decimal grandTotal = includesTax
            ? estimateViewModel.GetGrandTotal(taxRate)
            : estimateViewModel.Subtotal;
        if (includesTax)
        {
            // The rate is shown as a percent with at most three decimals; for example, 8.250
            // prints as "Tax (8.25% of $1,200.00)" under a US culture.
            string taxRateText = taxRate.ToString("0.###", CultureInfo.CurrentCulture);
            string taxableSubtotalText = estimateViewModel.TaxableSubtotal
                .ToString("C2", CultureInfo.CurrentCulture);
            string taxLabel = $"Tax ({taxRateText}% of {taxableSubtotalText})";
            decimal taxAmount = estimateViewModel.GetTax(taxRate);

            Row subtotalRow = AddTotalsRow(table, "Subtotal", estimateViewModel.Subtotal);
            Row taxRow = AddTotalsRow(table, taxLabel, taxAmount);
            totalRows.Add(subtotalRow);
            totalRows.Add(taxRow);
        }

        Unit baseFontSize = ReportBuilder.Document.Styles["Normal"].Font.Size;
        Row grandTotalRow = AddTotalsRow(table, "Grand Total", grandTotal);
        // The grand total is printed at 1.2 times the Normal style's font size; with a 10 pt
        // Normal font, that is 12 pt.
        grandTotalRow.Format.Font.Size = baseFontSize * 1.2;
        totalRows.Add(grandTotalRow);

        // The heavy rule goes above the first totals row, which is Subtotal when tax is shown and
        // Grand Total otherwise. KeepWith is then 2 or 0, which keeps the whole totals block
        // together on one page.
        Row heavyRuleRow = totalRows[0];
        heavyRuleRow.KeepWith = totalRows.Count - 1;
        SetBorder(heavyRuleRow.Borders.Top, HeavyRuleWidth);
    }

    /// <summary>
    /// Builds a bold row whose right-aligned label spans all but the last column and whose value
    /// sits in the last column. It returns the row so callers can add rules or change the font
    /// size.
    /// </summary>
    private Row AddTotalsRow(Table table, string label, decimal amount)
    {
        Row totalRow = table.AddRow();
        Cell totalLabelCell = totalRow.Cells[0];
        Cell totalValueCell = totalRow.Cells[ColumnCount - 1];
        string totalValueText = amount.ToString("C2", CultureInfo.CurrentCulture);

        totalRow.Format.Font.Bold = true;
        totalLabelCell.MergeRight = ColumnCount - 2;
        totalLabelCell.Format.Alignment = ParagraphAlignment.Right;
        AddCellText(totalLabelCell, label);
        AddCellText(totalValueCell, totalValueText);
        return totalRow;
    }

    /// <summary>
    /// The description column moves to index 1 when narrative numbers are shown, and ColumnCount
    /// follows it: 5 columns with numbers, 4 without.
    /// </summary>
    private int DescriptionColumn =>
        SectionInfo.ShowNarrativeNumbers == true ? 1 : 0;

    private int ColumnCount => DescriptionColumn + 4;

    /// <summary>
    /// The description column gets whatever content width the fixed columns leave. Quantity, unit
    /// price and amount take 2.85 in, plus 0.6 in when numbers are shown; for example, 7.5 in of
    /// content leaves 4.05 in with numbers shown.
    /// </summary>
    private Table AddItemColumnsTable()
    {
        Table table = Section.AddTable();
        SetCellPadding(table);

        Unit numberColumnWidth = SectionInfo.ShowNarrativeNumbers
            ? NumberColumnWidth
            : Unit.Zero;
        Unit descriptionColumnWidth = ContentWidth - numberColumnWidth - QuantityColumnWidth
            - UnitPriceColumnWidth - AmountColumnWidth;
        // The number column is added only when numbers are shown, which keeps the table's columns
        // matched to ColumnCount.
        if (SectionInfo.ShowNarrativeNumbers)
            table.AddColumn(NumberColumnWidth);
        table.AddColumn(descriptionColumnWidth);
        table.AddColumn(QuantityColumnWidth).Format.Alignment = ParagraphAlignment.Center;
        table.AddColumn(UnitPriceColumnWidth).Format.Alignment = ParagraphAlignment.Right;
        table.AddColumn(AmountColumnWidth).Format.Alignment = ParagraphAlignment.Right;
        return table;
    }

    /// <summary>
    /// Each boxed row gets a left border on its first cell and right borders from the description
    /// column through the last column, which draws the vertical rules of the item grid.
    /// </summary>
    private Row AddBoxedRow(Table table)
    {
        Row row = table.AddRow();
        SetBorder(row.Cells[0].Borders.Left, RuleWidth);
        for (int column = DescriptionColumn; column < ColumnCount; column++)
        {
            SetBorder(row.Cells[column].Borders.Right, RuleWidth);
        }
        return row;
    }

    /// <summary>
    /// numberText is ignored unless numbers are shown. With numbers shown and text "3", "3" goes to
    /// column 0, the description to column 1, and quantity, price and amount to columns 2 to 4.
    /// With numbers shown but null text, cell 0 merges over column 1 and holds the description.
    /// Without numbers, the texts fill columns 0 to 3.
    /// </summary>
    private void SetCellTexts(Row row, string? numberText, params string[] otherTexts)
    {
        const int numberColumn = 0;

        // Each otherTexts item is for a non-number column, filled in left-to-right (in document order,
        // that is).
        int otherColumn = 0;
        if (SectionInfo.ShowNarrativeNumbers && numberText is not null)
        {
            AddCellText(row.Cells[numberColumn], numberText);
            otherColumn = 1;
        }
        else if (SectionInfo.ShowNarrativeNumbers)
        {
            Cell numberCell = row.Cells[numberColumn];
            numberCell.MergeRight = 1;
            SetBorder(numberCell.Borders.Right, RuleWidth);
        }

        for (int otherTextIndex = 0; otherTextIndex < otherTexts.Length; otherTextIndex++)
        {
            // The first text goes to otherColumn (the description cell); later texts are offset by
            // DescriptionColumn, which skips the number column when it exists.
            int column = otherTextIndex == 0
                ? otherColumn
                : otherTextIndex + DescriptionColumn;
            AddCellText(row.Cells[column], otherTexts[otherTextIndex]);
        }
    }

    /// <summary>
    /// Shared with derived classes so their tables get the same padding and zero outer spacing. The
    /// horizontal padding is CellPadding, which AddItemGroup offsets for group titles.
    /// </summary>
    protected static void SetCellPadding(Table table)
    {
        table.LeftPadding = CellPadding;
        table.RightPadding = CellPadding;
        table.TopPadding = Unit.FromInch(0.04);
        table.BottomPadding = Unit.FromInch(0.04);
        table.Rows.LeftIndent = Unit.Zero;
        table.Format.SpaceBefore = Unit.Zero;
        table.Format.SpaceAfter = Unit.Zero;
    }

    /// <summary>
    /// Every rule uses the same gray; only the width differs between normal and heavy rules.
    /// </summary>
    private static void SetBorder(Border border, Unit width)
    {
        border.Color = RuleColor;
        border.Width = width;
    }

    /// <summary>
    /// Fixed column widths; the description column takes whatever content width these leave.
    /// </summary>
    private static readonly Unit NumberColumnWidth = Unit.FromInch(0.6);
    private static readonly Unit QuantityColumnWidth = Unit.FromInch(0.75);
    private static readonly Unit UnitPriceColumnWidth = Unit.FromInch(1.0);
    private static readonly Unit AmountColumnWidth = Unit.FromInch(1.1);
    private static readonly Color RuleColor = Colors.Gray;
    private static readonly Color HeaderShading = new(235, 235, 235);
    /// <summary>
    /// Ordinary rules are 0.75 pt; the heavy rule above the totals is twice that, 1.5 pt.
    /// </summary>
    private static readonly Unit RuleWidth = Unit.FromPoint(0.75);
    private static readonly Unit HeavyRuleWidth = Unit.FromPoint(1.5);
    protected static readonly Unit CellPadding = Unit.FromInch(0.06);
    private static readonly Unit SummaryGap = Unit.FromInch(0.15);

    /// <summary>
    /// Null text leaves the cell without a paragraph.
    /// </summary>
    private static void AddCellText(Cell cell, string? text)
    {
        if (text is null)
            return;

        cell.BuildParagraph().AddText(text).RemoveSpacing();
    }
}
