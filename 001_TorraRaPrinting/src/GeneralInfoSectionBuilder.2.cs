/*
 * Prints the report's general information as label/value rows, grouped under sub-headers for
 * inspection, client, agent and miscellaneous details. Each row is one paragraph in the
 * GeneralInfoRow style: the label, a tab, then the bold value. Required rows print in every case
 * and show "[Missing]" in error format when empty, while optional rows are left out entirely when
 * empty. The agent and miscellaneous groups, including their sub-headers, appear only when their
 * data qualifies.
 */
using TorraRa.Model;
using TorraRa.Model.Printing;

namespace TorraRa.Printing;

public class GeneralInfoSectionBuilder(ReportBuilder ReportBuilder, GeneralInfoSection SectionInfo)
    : SectionBuilder(ReportBuilder, true, true)
{
    private GeneralInfoSection SectionInfo { get; } = SectionInfo;

    public override void Build()
    {
        var info = ReportBuilder.Report.GeneralInfo;
        
        AddSectionHeader(SectionInfo.Heading, false);
        
        Section.AddParagraph("Inspection Information", ReportBuilder.Styles.SectionSubHeader);
        AddRequiredRow("Inspection Address:", info.InspectionAddress);
        string? date;
        // With a date and a start time, the times go on a second line and the label reads
        // Date/Time. A date alone prints under "Inspection Date:", and no date prints a missing
        // Date/Time row. For example, date and start set with end null gives "<date>\n<start>".
        if ((date = info.InspectionDate?.ToString("D")) is not null)
        {
            var start = info.InspectionStartTime?.ToString("t");
            var end = info.InspectionEndTime?.ToString("t");
            string? dateTime = start != null
                ? end != null
                    ? $"{date}\n{start} to {end}"
                    : $"{date}\n{start}"
                : null;
            if (dateTime != null)
                AddRequiredRow("Inspection Date/Time:", dateTime);
            else
                AddRequiredRow("Inspection Date:", date);
        }
        else
        {
            AddRequiredRow("Inspection Date/Time:", null);
        }

        // A peer reviewer is shown only beneath an inspector name; with no inspector the row is
        // missing even if a peer is set.
        string? inspectedBy = info.InspectedBy?.Name is { } name
            ? info.PeerReviewedBy?.Name is { } peer
                ? $"{name}\nPeer Reviewed by {peer}"
                : name
            : null;
        AddRequiredRow("Inspected By:", inspectedBy);

        AddOptionalRow("Inspection Type:", info.InspectionType);
        AddOptionalRow("Inspection Level:", info.InspectionLevel);
        AddOptionalRow("Weather Conditions:", info.WeatherConditions);
        AddOptionalRow("Additional Information:", info.AdditionalInfo);

        Section.AddParagraph("Client Information", ReportBuilder.Styles.SectionSubHeader);
        AddRequiredRow("Client Name:", info.ClientName);
        AddOptionalRow("Phone Numbers:", info.ClientPhoneNumbers);
        AddOptionalRow("Email Addresses:", info.ClientEmailAddresses);
        // ShouldPrint also accepts an agent that has errors but neither a name nor a company name,
        // and its required rows then print [Missing].
        if (info.ClientAgent is { } clientAgent && clientAgent.ShouldPrint())
        {
            Section.AddParagraph("Agent Information", ReportBuilder.Styles.SectionSubHeader);
            AddAgent("Client's Agent:", info.ClientAgent);
        }

        if (AreAnySet(info.OthersPresent))
        {
            Section.AddParagraph("Miscellaneous", ReportBuilder.Styles.SectionSubHeader);
            AddOptionalRow("Others Present:", info.OthersPresent);

        }
    }

    private void AddOptionalRow(string label, string? value)
    {
        if (value.TrimToNull() is not { } text) return;

        Section.BuildParagraph(ReportBuilder.Styles.GeneralInfoRow)
            .AddText(label)
            .AddTab()
            .AddText(text, format: new TextFormat { IsBold = true });
    }

    private void AddRequiredRow(string label, string? value)
    {
        var text = value?.TrimToNull();
        // A value counts as missing when it is null or when TrimToNull maps it to null;
        // MakeErrorIf applies the error styling only in that case.
        var missing = text is null;
        Section.BuildParagraph(ReportBuilder.Styles.GeneralInfoRow)
            .AddText(label)
            .AddTab()
            .AddText(missing ? "[Missing]" : text,
                format: new TextFormat { IsBold = true }
                    .MakeErrorIf(missing));
    }

    private void AddAgent(string label, Agent agent)
    {
        // The company address goes on the line under the company name and is dropped when there is
        // no company name.
        string? company = agent.CompanyName is { } name
            ? agent.CompanyAddress is { } address 
                ? $"{name}\n{address}"
                : name
            : null;
            
        AddRequiredRow("Agent Name:", agent.Name);
        AddRequiredRow("Company:", company);
        AddOptionalRow("Phone Numbers:", agent.PhoneNumbers);
        AddOptionalRow("Email Addresses:", agent.EmailAddresses);
        AddOptionalRow("Web Site:", agent.CompanyWebSite);
        AddRequiredRow("Present at Inspection:", agent.PresentAtInspection.AsYesNo());
    }
}
