/*
 * Lays out a report's cover page as one section. Company details come from the shared
 * CompanyInfo.Current instance, and report details come from the builder's GeneralInfo. Build
 * calls each Add method once, in a fixed order, so the page reads from top to bottom: header,
 * logo, tagline, company address and contacts, title block, cover photo, inspection address,
 * inspection date, and then the footer texts. Optional items such as the logo, tagline,
 * property-of text and footer text are skipped when absent. Required values are passed to
 * AddRequiredText or AddRequiredTextLine together with a label.
 */
using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

using Unit = MigraDoc.DocumentObjectModel.Unit;

public class CoverPageSectionBuilder(ReportBuilder ReportBuilder, CoverPageSection SectionInfo)
    : SectionBuilder(ReportBuilder)
{
    private CoverPageSection SectionInfo { get; } = SectionInfo;
    /// <summary>
    /// This is evaluated on every access, so each Add method reads whatever CompanyInfo.Current
    /// holds at that moment.
    /// </summary>
    private CompanyInfo CompanyInfo => CompanyInfo.Current;
    private GeneralInfo GeneralInfo => ReportBuilder.Report.GeneralInfo;
    
    public override void Build()
    {
        // The header falls back to DisplayName when Title is null, but the title block further
        // down uses Title alone.
        AddSectionHeader(SectionInfo.Title ?? SectionInfo.DisplayName, true);

        AddCompanyLogo();
        AddCompanyTagline();
        AddCompanyInfo();
        AddTitleAndPreparedFor();
        AddCoverImage();

        AddInspectionAddress();
        AddInspectionDateTime();
        
        // AddPropertyOfText adds to the section's primary footer rather than the body, so moving
        // this call does not move that text down the page.
        AddPropertyOfText();
        AddFooterText();
    }

    private void AddCompanyLogo()
    {
        // With no logo there is neither an image nor a placeholder; a logo is sized to the full
        // content width and one inch high, at resolution 300.
        if (CompanyInfo.Logo is { } logo)
        {
            Section.AddImage(logo,
                width: ContentWidth,
                height: Unit.FromInch(1),
                resolution: 300)
                .Center();
        }
    }

    private void AddCompanyTagline()
    {
        if (CompanyInfo.Tagline is { } tagline)
        {
            Section.BuildParagraph(tagline)
                .Format(f =>
                {
                    f.Font.Size = Unit.FromInch(0.25);
                    f.Alignment = ParagraphAlignment.Center;
                    f.SpaceBefore = 0;
                    f.SpaceAfter = 0;
                });
        }
    }

    private void AddCompanyInfo()
    {
        // A null Address gives a null string, which is still passed on with the label below
        // instead of being skipped.
        var companyAddress = CompanyInfo.Address?.AsSingleLine();
        const string label = "Company Address";
        var paragraph = Section.BuildParagraph()
            .Format(f =>
            {
                f.Alignment = ParagraphAlignment.Center;
                f.SpaceBefore = 0;
                f.SpaceAfter = 0;
            });
        // Phone numbers and web sites are each joined with " | ", OfType drops whichever is null,
        // and NullIfEmpty turns an all-null result into null. For example, phones set and web
        // sites null gives one line of phones, while both set gives two lines joined by a newline.
        var contactText = new[] { CompanyInfo.PhoneNumbers?.AsSingleLine(" | "), CompanyInfo.WebSites?.AsSingleLine(" | ") }
            .OfType<string>()
            .NullIfEmpty()
            ?.Join("\n");
        // When there is contact text, the address gets its own line above it; otherwise the
        // address is the paragraph's only text.
        if (contactText is not null)
        {
            paragraph
                .AddRequiredTextLine(companyAddress, label: label)
                .AddText(contactText);
        }
        else
        {
            paragraph.AddRequiredText(companyAddress, label: label);
        }
    }

    private void AddTitleAndPreparedFor()
    {
        var titleFormat = new TextFormat { Size = Unit.FromInch(0.3), IsBold = true };
        var reportNoFormat = new TextFormat { Size = Unit.FromInch(0.18), IsBold = true };
        var preparedFormat = new TextFormat { Size = Unit.FromInch(0.18) };
        var clientNameFormat = new TextFormat { Size = Unit.FromInch(0.25), IsBold = true };
        const string clientNameLabel = "Client Name";
     
        // This is null when there is no file/report number, and the null is passed to AddTextLine
        // as it is.
        var reportNoText = ReportBuilder.Report.GeneralInfo.FileReportNo is {} fileReportNo
            ? $"File/Report No.: {fileReportNo}" 
            : null;
        var paragraph = Section.BuildParagraph()
            .AddTextLine(SectionInfo.Title, titleFormat)
            .AddTextLine(reportNoText, reportNoFormat)
            .AddTextLine("Prepared For", preparedFormat)
            .Format(f =>
            {
                f.Alignment = ParagraphAlignment.Center;
                f.SpaceBefore = Unit.FromInch(0.25);
                f.SpaceAfter = Unit.FromInch(0.25);
                // Only the top and bottom borders are coloured, so the title block is bracketed by
                // dark red rules set 0.05 inch from the text.
                f.Borders.Top.Color = f.Borders.Bottom.Color = Colors.DarkRed;
                f.Borders.Distance = Unit.FromInch(0.05);
            });
        // A represented line needs an agent name, and the company name is appended after a dash
        // when present. For example, name set and company null gives "Represented by <name>"; a
        // company with no name gives null, so the paragraph ends with the client name.
        var representedText = GeneralInfo.ClientAgent.Name is {} agentName
            ? GeneralInfo.ClientAgent.CompanyName is { } agencyName
                ? $"Represented by {agentName} - {agencyName}"
                : $"Represented by {agentName}"
            : null;
        if (representedText is not null)
        {
            paragraph
                .AddRequiredTextLine(
                    text: GeneralInfo.ClientName,
                    label: clientNameLabel,
                    format: clientNameFormat)
                .AddText(representedText);
        }
        else
        {
            paragraph.AddRequiredText(
                text: GeneralInfo.ClientName,
                label: clientNameLabel,
                format: clientNameFormat);
        }
    }

    private void AddCoverImage()
    {
        // When there is no cover photo, a large centred missing-text message labelled "Cover
        // Image" takes its place.
        if (GeneralInfo.CoverPhoto is not { } image)
        {
            Section.BuildParagraph()
                .AddMissingTextMessage("Cover Image",
                    new TextFormat { Size = Unit.FromInch(0.35) })
                .Format(f => f.Alignment = ParagraphAlignment.Center);
        }
        else
        {
            var shape = Section.AddImage(image,
                width: ContentWidth,
                height: Unit.FromInch(3))
                .Center();
            // Draws a 1-point frame around the photo and keeps 0.25 inch clear below it, before
            // the address block.
            shape.LineFormat.Width = 1;
            shape.WrapFormat.DistanceBottom = Unit.FromInch(0.25);
        }
    }

    private void AddInspectionAddress()
    {
        var labelFormat = new TextFormat { Size = Unit.FromInch(0.25), IsBold = true };
        var dataFormat = new TextFormat { Size = Unit.FromInch(0.2) };
        var text = GeneralInfo.InspectionAddress?.AsSingleLine();
        const string label = "Inspection Address";
        
        Section.BuildParagraph()
            .AddTextLine("INSPECTION ADDRESS", labelFormat)
            .AddRequiredText(text, label, dataFormat)
            .Format(f =>
            {
                f.Alignment = ParagraphAlignment.Center;
                f.SpaceAfter = Unit.FromInch(0.15);
            });
    }

    private void AddInspectionDateTime()
    {
        var labelFormat = new TextFormat { Size = Unit.FromInch(0.25), IsBold = true };
        var dataFormat = new TextFormat { Size = Unit.FromInch(0.2) };
        
        var date = GeneralInfo.InspectionDate?.ToString("D");
        var start = GeneralInfo.InspectionStartTime?.ToString("t");
        var end = GeneralInfo.InspectionEndTime?.ToString("t");
        // Times are shown only with a date, and an end time only with a start time. For example,
        // date and start set with end null gives "<date> at <start>"; no date gives null even if
        // both times are set. "D" and "t" are the current culture's long date and short time
        // patterns.
        var text = date != null
            ? start != null
                ? end != null
                    ? $"{date} from {start} to {end}"
                    : $"{date} at {start}"
                : date
            : null;
        const string label = "Inspection Date";
        
        Section.BuildParagraph()
            .AddTextLine("INSPECTION DATE", labelFormat)
            .AddRequiredText(text, label, dataFormat)
            .Format(f =>
            {
                f.Alignment = ParagraphAlignment.Center;
                f.SpaceAfter = Unit.FromInch(0.15);
            });
    }
    
    private void AddPropertyOfText()
    {
        if (SectionInfo.PropertyOfText is not { } text) return;
        // Built as a free paragraph and added to the section's primary footer instead of the body;
        // a null PropertyOfText adds nothing.
        var paragraph = new Paragraph().Build()
            .AddText(text, new TextFormat { Color = Colors.DarkRed})
            .Format(f =>
            {
                f.Alignment = ParagraphAlignment.Center;
                f.Borders.Color = Colors.DarkRed;
                f.Borders.Distance = Unit.FromInch(0.05);
                f.SpaceBefore = 0;
                f.SpaceAfter = Unit.FromInch(0.05);
            });
        Section.Footers.Primary.Add(paragraph);
    }

    private void AddFooterText()
    {
        if (SectionInfo.FooterText is { } text) AddSectionFooter(text);
    }
}
