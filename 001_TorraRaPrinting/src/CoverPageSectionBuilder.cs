/*
 * Lays out a report's cover page as one document section. Build calls a fixed series of private
 * steps, and that order sets the vertical order on the page: a hidden section header, then logo,
 * tagline, company contact block, title band, cover photo, inspection address and inspection date,
 * and finally footer text. Company details come from CompanyInfo.Current, client and inspection
 * details come from the report's GeneralInfo, and sizes and optional texts come from the
 * CoverPageSection passed in. Optional pieces such as the logo, tagline and footers are skipped
 * when null, while required values go out with a label for the missing case.
 */
using TorraRa.Model;
using TorraRa.Model.Printing;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using TextFormat = BriroZo.Printing.TextFormat;

namespace TorraRa.Printing;

/// <summary>
/// Builds the cover page for one CoverPageSection. Section, ContentWidth and the header and footer
/// helpers used below are inherited from SectionBuilder.
/// </summary>
public class CoverPageSectionBuilder(ReportBuilder ReportBuilder, CoverPageSection SectionInfo) : SectionBuilder(ReportBuilder)
{
    private CoverPageSection sectionInfo = SectionInfo;

    /// <summary>
    /// Read on each access, so every step sees whatever CompanyInfo.Current holds at that moment.
    /// </summary>
    private CompanyInfo CompanyInfo => CompanyInfo.Current;
    private GeneralInfo GeneralInfo => this.ReportBuilder.Report.GeneralInfo;

    public override void Build()
    {
        // Falls back to DisplayName when Title is null, and passes hiddenOnPage: true, where the
        // document sections pass false.
        AddSectionHeader(sectionInfo.Title ?? sectionInfo.DisplayName, hiddenOnPage: true);
        AddCompanyLogo();
        AddCompanyTagline();
        AddCompanyInfo();
        AddTitleAndPreparedFor();
        AddCoverImage();
        AddInspectionAddress();
        AddInspectionDateTime();
        AddPropertyOfText();
        AddFooterText();
    }

    private void AddCompanyLogo()
    {
        var logo = CompanyInfo.Logo;
			if (logo is null) return;

        // Height comes from the section settings in inches, and width is the full content width,
        // so the centered logo fits inside the page margins.
        var headerHeight = Unit.FromInch(sectionInfo.LogoHeightInches);
        Section.AddImage(logo, ContentWidth, headerHeight, 300).Center();
    }

    private void AddCompanyTagline()
    {
			var tagline = CompanyInfo.Tagline;
			if (tagline is null) return;

	    Section.BuildParagraph(tagline)
                .Format(f =>
                {
                    f.Font.Size = Unit.FromInch(0.25);
                    f.Alignment = ParagraphAlignment.Center;
                    f.SpaceBefore = 0;
                    f.SpaceAfter = 0;
								});
    }

    private void AddCompanyInfo()
    {
        // The address is flattened to one comma-separated line. A null address stays null and goes
        // to AddRequiredText with the "Company Address" label.
        var address = CompanyInfo.Address?.AsSingleLine(", ");
        const string addressError = "Company Address";

        var paragraph = Section.BuildParagraph()
                .Format(f =>
                                {
                                    f.Alignment = ParagraphAlignment.Center;
                                    f.SpaceBefore = 0;
                                    f.SpaceAfter = 0;
								});

        // Phones and e-mails are each joined with " | ", and OfType<string> then drops whichever
        // is null before the rest are joined again. For example, phones without e-mails give just
        // the phone line, with no stray separator.
        string? phonesAndEmails = new List<string?>()
                {
                    CompanyInfo.PhoneNumbers?.AsSingleLine(" | "),
                    CompanyInfo.EmailAddresses?.AsSingleLine(" | ")
								}
                   .OfType<string>()
                   .NullIfEmpty()
                   ?.Join(" | ");

        // A second join puts the phone/e-mail line and the web-site line on separate lines. The
        // result is null when neither exists.
        string? contactLines = new List<string?>()
                    {
                        phonesAndEmails,
                        CompanyInfo.WebSites?.AsSingleLine(" | ")
								       }
                       .OfType<string>()
                       .NullIfEmpty()
                       ?.Join("\n");

        // With contact lines, the address ends in a line break before them. Without them, the
        // address is the paragraph's only text.
        if (contactLines is not null)
            paragraph.AddRequiredTextLine(address, addressError)
                     .AddText(contactLines);
        else
            paragraph.AddRequiredText(address, addressError);
    }

    private void AddTitleAndPreparedFor()
    {
        TextFormat titleFormat = new(FontSize: Unit.FromInch(0.3), Bold: true);
        TextFormat reportInfoFormat = new(FontSize: Unit.FromInch(0.18), Bold: true);
        TextFormat preparedForFormat = new(FontSize: Unit.FromInch(0.18));
        TextFormat clientNameFormat = new(FontSize: Unit.FromInch(0.25), Bold: true);

        string clientNameError = "Client Name";
        // Null when FileReportNo is null, otherwise prefixed; for example, "A12" becomes
        // "File/Report No.: A12".
        string? fileReportNo = this.ReportBuilder.Report.GeneralInfo.FileReportNo?.Map(s => "File/Report No.: " + s);

        // Title, report number and "Prepared For" sit in one centered band with dark red top and
        // bottom borders. The client name is appended inside Configure so it lands in the same
        // bordered paragraph.
        Section.BuildParagraph()
                .AddTextLine(sectionInfo.Title, titleFormat)
                .AddTextLine(fileReportNo, reportInfoFormat)
                .AddTextLine("Prepared For", preparedForFormat)
                .Format(f =>
                {
                    f.Alignment = ParagraphAlignment.Center;
                    f.SpaceBefore = Unit.FromInch(0.25);
                    f.SpaceAfter = Unit.FromInch(0.25);
                    f.Borders.Top.Color = Colors.DarkRed;
                    f.Borders.Bottom.Color = Colors.DarkRed;
                    f.Borders.Distance = Unit.FromInch(0.05);
                })
                .Configure(paragraph =>
                {
                    // Built only when the agent has a name. Name N with company C gives
                    // "Represented by N - C", and without a company it gives "Represented by N".
                    string? representingText = GeneralInfo.ClientAgent.Name?.Map(s =>
                    {
                        return GeneralInfo.ClientAgent.CompanyName is { } companyName
                                              ? "Represented by " + s + " - " + companyName
                                              : "Represented by " + s;
											});

                    if (representingText is not null)
                        paragraph.AddRequiredTextLine(GeneralInfo.ClientName, clientNameError, clientNameFormat)
                                 .AddText(representingText);
                    else
                        paragraph.AddRequiredText(GeneralInfo.ClientName, clientNameError, clientNameFormat);
							   });
    }

    private void AddCoverImage()
    {
        var cover = GeneralInfo.CoverPhoto;

        // With no cover photo, a large centered missing-text marker takes the photo's place and
        // the method stops.
        if (cover is null)
        {
            Section.BuildParagraph()
                   .AddMissingTextMessage("Cover Image", new(FontSize: Unit.FromInch(0.35)))
                   .Format(f => f.Alignment = ParagraphAlignment.Center);
            return;
        }

        var height = Unit.FromInch(sectionInfo.CoverPhotoHeightInches);
        var coverImage = Section.AddImage(cover, ContentWidth, height).Center();

        // A 1-point outline frames the photo, and a 0.25 inch gap separates it from the address
        // block below.
        coverImage.LineFormat.Width = 1;
        coverImage.WrapFormat.DistanceBottom = Unit.FromInch(0.25);
    }

    private void AddInspectionAddress()
    {
        TextFormat headingFormat = new TextFormat(FontSize: Unit.FromInch(0.25), Bold: true);
        TextFormat valueFormat = new TextFormat(FontSize: Unit.FromInch(0.2));

        string? address = GeneralInfo.InspectionAddress?.AsSingleLine(", ");
        const string addressError = "Inspection Address";

        Section.BuildParagraph()
                .AddTextLine("INSPECTION ADDRESS", headingFormat)
	                    .AddRequiredText(address, addressError, valueFormat)
                .Format(f =>
	                    {
	                        f.Alignment = ParagraphAlignment.Center;
	                        f.SpaceAfter = Unit.FromInch(0.15);
						});
    }

    private void AddInspectionDateTime()
    {
        TextFormat headingFormat = new TextFormat(FontSize: Unit.FromInch(0.25), Bold: true);
        TextFormat valueFormat = new TextFormat(FontSize: Unit.FromInch(0.2));

        // Long date plus optional times. Start 9:00 AM with end 11:00 AM gives "<date> from 9:00
        // AM to 11:00 AM", and start only gives "<date> at 9:00 AM". With no start time the end
        // time is ignored, and a null date leaves the whole value null.
        string? inspectionDate = GeneralInfo.InspectionDate?.ToString("D")?.Map(s =>
                                                           {
															                     return GeneralInfo.InspectionStartTime?.ToString("t") is not { } startTime
																					     ? s
																					     : GeneralInfo.InspectionEndTime?.ToString("t") is { } endTime
																					     ? $"{s} from {startTime} to {endTime}"
																					     : s + " at " + startTime;
														                });

        const string inspectionDateError = "Inspection Date";

        Section.BuildParagraph()
                .AddTextLine("INSPECTION DATE", headingFormat)
                    .AddRequiredText(inspectionDate, inspectionDateError, valueFormat)
                .Format(f =>
                    {
                        f.Alignment = ParagraphAlignment.Center;
                        f.SpaceAfter = Unit.FromInch(0.15);
				    });
    }

    private void AddPropertyOfText()
    {
		    var propertyOfText = sectionInfo.PropertyOfText;
		    if (propertyOfText is null) return;

        // Placed in the section's primary footer rather than the body, as a centered, dark-red
        // bordered paragraph.
        Section.Footers.Primary.Add(new Paragraph()
                                   .Build()
                                   .AddText(propertyOfText, new(Color: Colors.DarkRed))
                                   .Format(f =>
                                        {
                                            f.Alignment = ParagraphAlignment.Center;
                                            f.Borders.Color = Colors.DarkRed;
                                            f.Borders.Distance = Unit.FromInch(0.05);
                                            f.SpaceBefore = 0;
                                            f.SpaceAfter = Unit.FromInch(0.05);
										}));
    }

    private void AddFooterText()
    {
			var footerText = sectionInfo.FooterText;
			if (footerText is null) return;

	    // Sent through the base footer helper, separately from the property-of paragraph added
	    // just before.
	    AddSectionFooter(footerText);
    }
}
