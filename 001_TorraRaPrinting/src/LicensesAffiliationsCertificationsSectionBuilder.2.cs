/*
 * Builds a section listing the inspector, then the peer reviewer if there is one, each as a row of
 * one table. Each row has an optional profile photo column and an info column. The info column
 * holds the name, signature, phone, email, bulleted licenses, certifications and affiliations, and
 * a grid of affiliate logos. Sizes come from the section settings, converted to units once in the
 * constructor. When no inspector is set, only a missing-text message follows the header.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class LicensesAffiliationsCertificationsSectionBuilder : SectionBuilder {
	public LicensesAffiliationsCertificationsSectionBuilder(ReportBuilder ReportBuilder,
		LicensesAffiliationsCertificationsSection SectionInfo)
		: base(ReportBuilder, true, true) {
		this.SectionInfo = SectionInfo;

		inspectorNameFormat = new TextFormat(null, Unit.FromInch(0.25), Colors.DarkRed, true);
		subHeadingFormat = new TextFormat(null, Unit.FromInch(0.18), null, true);
		inspectorPhoneNumbersFormat = new TextFormat(null, Unit.FromInch(0.17));
		inspectorEmailAddressFormat = new TextFormat(null, Unit.FromInch(0.17), Colors.DarkRed);
		bulletFormat = new TextFormat(null, Unit.FromInch(0.14), Colors.DarkRed);
		bulletTextFormat = new TextFormat(null, Unit.FromInch(0.16));

		profilePhotoWidth = Unit.FromInch(SectionInfo.ProfilePhotoWidth.Inches);
		profilePhotoGap = Unit.FromInch(SectionInfo.ProfilePhotoGap.Inches);
		signatureWidth = Unit.FromInch(SectionInfo.SignatureWidth.Inches);
		signatureHeight = Unit.FromInch(SectionInfo.SignatureHeight.Inches);
		inspectorGap = Unit.FromInch(SectionInfo.InspectorGap.Inches);
		aboveSubheadingGap = Unit.FromInch(0.1);
		belowSubheadingGap = Unit.FromInch(0.05);
	}

	public override void Build() {
		AddSectionHeader(SectionInfo.Heading);

		GeneralInfo company = ReportBuilder.Report.GeneralInfo;

		Inspector? inspectedBy = company.InspectedBy;
		if(inspectedBy == null) {
			Section.BuildParagraph()
				.AddMissingTextMessage("Inspected By");
			// The peer reviewer is skipped too, since the table is never built.
			return;
		}

		// Order matters: the inspector always comes first, so at most one gap row is added.
		var inspectors = new List<Inspector> { inspectedBy };
		if(company.PeerReviewedBy is { } peerReviewedBy)
			inspectors.Add(peerReviewedBy);

		// One inspector with a photo is enough to add the photo column for both. An inspector
		// without a photo then gets an empty cell, so both info columns line up.
		bool addProfilePhoto = inspectors.Any(inspector => inspector.ProfilePhoto != null);

		int profilePhotoColumnIndex = -1;
		int infoColumnIndex = -1;
		Table table = Section.AddTable();
		// For example, a 7 inch content width with a 1.5 inch photo and a 0.25 inch gap leaves a
		// 5.25 inch info column.
		Unit infoColumnWidth = addProfilePhoto ? ContentWidth - profilePhotoWidth - profilePhotoGap : ContentWidth;

		if(addProfilePhoto) {
			Column profilePhotoColumn = table.AddColumn(profilePhotoWidth);
			Column gapColumn = table.AddColumn(profilePhotoGap);
			Column infoColumn = table.AddColumn(infoColumnWidth);
			profilePhotoColumnIndex = table.Columns.IndexOf(profilePhotoColumn);
			infoColumnIndex = table.Columns.IndexOf(infoColumn);
		} else {
			Column infoColumn = table.AddColumn(infoColumnWidth);
			infoColumnIndex = table.Columns.IndexOf(infoColumn);
		}

		foreach(var (index, inspector) in inspectors.Enumerated()) {
			// The gap row sits between inspectors, not before the first one. Its Exactly rule pins
			// it to inspectorGap.
			if(index != 0) {
				Row gapRow = table.AddRow();
				gapRow.Height = inspectorGap;
				gapRow.HeightRule = RowHeightRule.Exactly;
			}

			Row row = table.AddRow();
			if(addProfilePhoto && inspector.ProfilePhoto is { } profilePhoto) {
				Cell profilePhotoCell = row.Cells[profilePhotoColumnIndex];
				// The photo gets a 1 point border line.
				profilePhotoCell.AddImage(profilePhoto, profilePhotoWidth, null, default, System.Drawing.Imaging.ImageFormat.Jpeg).LineFormat.Width = 1;
			}

			Cell infoCell = row.Cells[infoColumnIndex];
			infoCell.BuildParagraph()
				.AddRequiredText(inspector.Name, "Inspector Name", inspectorNameFormat)
				.RemoveSpacing();

			if(inspector.SignatureImage is { } signatureImage) {
				infoCell.BuildParagraph()
					.AddImage(signatureImage, signatureWidth, signatureHeight)
					.RemoveSpacing();
			}

			if(inspector.PhoneNumbers is { } phoneNumbers) {
				infoCell.BuildParagraph()
					.AddText(phoneNumbers, inspectorPhoneNumbersFormat)
					.RemoveSpacing();
			}

			if(inspector.EmailAddresses is { } emailAddresses) {
				infoCell.BuildParagraph()
					.AddText(emailAddresses, inspectorEmailAddressFormat)
					.RemoveSpacing();
			}

			// A null list becomes empty, which AddBulletedItems treats as nothing to add.
			var licenses = inspector.Licenses?.AsLines() ?? [];
			AddBulletedItems("Licenses:", licenses, () => infoCell.BuildParagraph());

			var certifications = inspector.Certifications?.AsLines() ?? [];
			AddBulletedItems("Certifications:", certifications, () => infoCell.BuildParagraph());

			var affiliations = inspector.Affiliations?.AsLines() ?? [];
			// The result decides below whether the logos still need their own "Affiliations:"
			// heading.
			bool addedAffiliations = AddBulletedItems("Affiliations:", affiliations, () => infoCell.BuildParagraph());

			if(inspector.AffiliateLogos.Count > 0) {
				if(!addedAffiliations) {
					infoCell.BuildParagraph()
						.AddText("Affiliations:", subHeadingFormat)
						.SetSpacing(aboveSubheadingGap, belowSubheadingGap);
				}

				TextFrame textFrame = infoCell.AddTextFrame();
				Table logosTable = textFrame.AddTable();
				// With affiliation text above, the last bullet has no spacing, so the frame margin
				// supplies the gap. Otherwise the heading paragraph's spacing already provides it.
				if(addedAffiliations)
					textFrame.MarginTop = aboveSubheadingGap;
				int logosPerRow = SectionInfo.AffiliateLogosPerRow;
				// Logo cells are square. For example, a 5.25 inch column with 3 logos per row
				// gives 1.75 inch cells.
				Unit logoSize = infoColumnWidth / logosPerRow;
				for(int i = 0; i < logosPerRow; ++i) {
					Column imgColumn = logosTable.AddColumn(logoSize);
					imgColumn.Format.Alignment = ParagraphAlignment.Center;
				}

				Row logosRow = logosTable.AddRow();
				logosRow.Height = logoSize;
				logosRow.VerticalAlignment = VerticalAlignment.Center;

				foreach(var (logoIndex, logo) in inspector.AffiliateLogos.Enumerated()) {
					// A new row starts each time the index wraps to column 0 after the first. With
					// 3 per row, logo 3 opens row two and logo 4 goes to its column 1.
					int logoColumnIndex = logoIndex % logosPerRow;
					if(logoIndex != 0 && logoColumnIndex == 0) {
						logosRow = logosTable.AddRow();
						logosRow.Height = logoSize;
						logosRow.VerticalAlignment = VerticalAlignment.Center;
					}

					// Resampling to 95% of the cell leaves a small margin around each centered
					// logo.
					Unit paddedSize = logoSize * 0.95;
					var resampled = logo.ResampleImage(paddedSize, paddedSize);
					Cell cell = logosRow.Cells[logoColumnIndex];
					cell.BuildParagraph()
						.Format(f => f.Alignment = ParagraphAlignment.Center)
						.RemoveSpacing()
						.AddImage(resampled);
				}

				// The frame height is the sum of the fixed row heights. For example, two rows of
				// 1.75 inches give a 3.5 inch frame.
				textFrame.Height = Unit.FromInch(logosTable.Rows.OfType<Row>().Sum(r => r.Height.Inch));
			}
		}
	}

	/// <summary>
	/// Adds a bold caption followed by a bulleted item for each item, unless there are no items, in which case nothing is added.
	/// There is no spacing added between the bulleted items. Returns whether anything was added.
	/// </summary>
	private bool AddBulletedItems(string caption, List<string> items, Func<ParagraphBuilder> paragraphBuilder) {
		// A caption is never added without at least one item.
		if(items.Count == 0) return false;

		paragraphBuilder()
			.AddText(caption, subHeadingFormat)
			.SetSpacing(aboveSubheadingGap, belowSubheadingGap);

		foreach(string item in items) {
			// Each item is its own paragraph in the bulleted-list style: a colored bullet, a tab,
			// then the text.
			paragraphBuilder()
				.Style(ReportBuilder.Styles.BulletedList)
				.AddBullet(bulletFormat)
				.AddTab()
				.AddText(item, bulletTextFormat);
		}

		return true;
	}

	private readonly LicensesAffiliationsCertificationsSection SectionInfo;
	private readonly TextFormat inspectorNameFormat;
	private readonly TextFormat subHeadingFormat;
	private readonly TextFormat inspectorPhoneNumbersFormat;
	private readonly TextFormat inspectorEmailAddressFormat;

	private readonly TextFormat bulletFormat;
	private readonly TextFormat bulletTextFormat;

	/// <summary>
	/// These sizes come from the section settings via inches, so the photo column, gap and
	/// signature box follow the configured layout.
	/// </summary>
	private readonly Unit profilePhotoWidth;
	private readonly Unit profilePhotoGap;
	private readonly Unit signatureWidth;
	private readonly Unit signatureHeight;
	private readonly Unit inspectorGap;
	private readonly Unit aboveSubheadingGap;
	private readonly Unit belowSubheadingGap;
}
