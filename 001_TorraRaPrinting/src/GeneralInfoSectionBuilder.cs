/*
 * Renders the report's general information as labelled rows grouped under subheaders: inspection,
 * client, an optional agent block, miscellaneous, and optional field notes. Build reads
 * GeneralInfo from the shared ReportBuilder and sends each value through AddRequiredRow or
 * AddOptionalRow. Both helpers write a label, a tab and a bold value into a GeneralInfoRow-styled
 * paragraph. A required row is always written, and shows a "[Missing]" placeholder in error format
 * when its value is empty. An optional row is left out entirely when its value is empty.
 */
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using TorraRa.Printing.ViewModel;
using TorraRa.Model;
using TorraRa.Model.Printing;
using static TorraRa.Printing.ReportBuilder;
using TextFormat = BriroZo.Printing.TextFormat;

namespace TorraRa.Printing;

public class GeneralInfoSectionBuilder: SectionBuilder
{
   /// <summary>
   /// Settings for this section: the heading text, and whether the general field notes are printed.
   /// </summary>
   private TorraRa.Model.Printing.GeneralInfoSection SectionInfo;

   public GeneralInfoSectionBuilder(ReportBuilder ReportBuilder, TorraRa.Model.Printing.GeneralInfoSection SectionInfo) :
      base(ReportBuilder, autoAddDefaultSectionFooter: true, autoAddToDocument: true)
   {
      this.SectionInfo = SectionInfo;
   }

   public override void Build()
   {
      var info = ReportBuilder.Report.GeneralInfo;

      AddSectionHeader(SectionInfo.Heading, hiddenOnPage: false);

      Section.AddParagraph("Inspection Information", ReportBuilder.Styles.SectionSubHeader);

      AddRequiredRow("Inspection Address:", info.InspectionAddress);
      
      // The "D" format gives the long date and "t" the short time, both following the current
      // culture. Each is null when its field is unset.
      var inspectionDate = info.InspectionDate?.ToString("D");
      var inspectionStartTime = info.InspectionStartTime?.ToString("t");

      if (inspectionDate != null)
      {
         var inspectionEndTime = info.InspectionEndTime?.ToString("t");

         // The start time decides the label. For example, a date with start 9:00 and end 11:00
         // gives "date\n9:00 to 11:00", and with no end it gives "date\n9:00". With no start time,
         // dateTime is null and the plain date is printed under the "Inspection Date:" label, so
         // any end time is dropped.
         string? dateTime =
            inspectionStartTime != null
               ? inspectionEndTime != null
                  ? ($"{inspectionDate}\n{inspectionStartTime} to {inspectionEndTime}")
                  : ($"{inspectionDate}\n{inspectionStartTime}")
               : null;

         if (dateTime != null)
         {
            AddRequiredRow("Inspection Date/Time:", dateTime);
         }
         else
         {
            AddRequiredRow("Inspection Date:", inspectionDate);
         }
      }
      else
      {
         // Without a date the row prints "[Missing]" in error format, even when start or end times
         // are known.
         AddRequiredRow("Inspection Date/Time:", null);
      }

      var inspector = info.InspectedBy?.Name;
      var peerReviewer = info.PeerReviewedBy?.Name;

      // The peer reviewer is shown only under an inspector. For example, "A" with reviewer "B"
      // becomes "A\nPeer Reviewed by B". A reviewer with no inspector yields null, so the required
      // row shows "[Missing]".
      var inspectedByValue =
         inspector != null
            ? peerReviewer != null
               ? $"{inspector}\nPeer Reviewed by {peerReviewer}"
               : inspector
            : null;
      
      AddRequiredRow("Inspected By:", inspectedByValue);

      AddOptionalRow("Inspection Type:", info.InspectionType);
      AddOptionalRow("Inspection Level:", info.InspectionLevel);
      AddOptionalRow("Weather Conditions:", info.WeatherConditions);
      AddOptionalRow("Additional Information:", info.AdditionalInfo);

      Section.AddParagraph("Client Information", ReportBuilder.Styles.SectionSubHeader);

      AddRequiredRow("Client Name:", info.ClientName);
      AddOptionalRow("Phone Numbers:", info.ClientPhoneNumbers);
      AddOptionalRow("Email Addresses:", info.ClientEmailAddresses);

      var clientAgent = info.ClientAgent;

      if (clientAgent != null)
      {
         // The agent subheader and rows appear only when ShouldPrint passes, so an agent object
         // with nothing relevant set produces no empty block.
         if (clientAgent.ShouldPrint())
         {
            Section.AddParagraph("Agent Information", ReportBuilder.Styles.SectionSubHeader);

            AddAgent("Client's Agent:", info.ClientAgent!);
         }
      }

      if (AreAnySet(
         info.OthersPresent
      ))
      {
         Section.AddParagraph("Miscellaneous", ReportBuilder.Styles.SectionSubHeader);
         
         AddOptionalRow("Others Present:", info.OthersPresent);
      }

      // Notes print only when the section enables them and TrimToNull does not reduce them to
      // null. They appear as one Normal-style paragraph under their own subheader.
      if (SectionInfo.PrintGeneralFieldNotes)
      {
         var notes = ReportBuilder.Report.Notes.TrimToNull();

         if (notes != null)
         {
            Section.AddParagraph("General Field Notes", ReportBuilder.Styles.SectionSubHeader);
            Section.AddParagraph(notes, ReportBuilder.Styles.Normal);
         }
      }
   }

   private void AddOptionalRow(string label, string? value)
   {
      // A value that TrimToNull turns into null skips the row completely: no label, no
      // placeholder.
      var valueText = value.TrimToNull();

      if (valueText == null)
      {
         return;
      }

      var valueFormat = new TextFormat(
         Bold: true
      );

      Section.BuildParagraph(ReportBuilder.Styles.GeneralInfoRow)
         .AddText(label)
         .AddTab(1)
         .AddText(valueText, valueFormat);
   }

   private void AddRequiredRow(string label, string? value)
   {
      // When TrimToNull returns null, the value is replaced by "[Missing]" and MakeErrorIf applies
      // the error format. A required label therefore never appears without a value beside it.
      var trimmedValue = value?.TrimToNull();
      var valueText = trimmedValue ?? "[Missing]";
      var isError = trimmedValue == null;

      var valueFormat = new TextFormat(
         Bold: true
      ).MakeErrorIf(isError);

      Section.BuildParagraph(ReportBuilder.Styles.GeneralInfoRow)
         .AddText(label)
         .AddTab(1)
         .AddText(valueText, valueFormat);
   }

   private void AddAgent(string label, Agent agent)
   {
      // The company address is shown on a second line only when a company name exists. With no
      // name, companyText is null and the required "Company:" row shows "[Missing]", even if an
      // address is set.
      var companyText =
         agent.CompanyName != null
            ? agent.CompanyAddress != null
               ? $"{agent.CompanyName}\n{agent.CompanyAddress}"
               : agent.CompanyName
            : null;

      AddRequiredRow("Agent Name:", agent.Name);
      AddRequiredRow("Company:", companyText);
      AddOptionalRow("Phone Numbers:", agent.PhoneNumbers);
      AddOptionalRow("Email Addresses:", agent.EmailAddresses);
      AddOptionalRow("Web Site:", agent.CompanyWebSite);
      AddRequiredRow("Present at Inspection:", agent.PresentAtInspection.AsYesNo());
   }
}

internal static class AgentExtensions
{
   /// <summary>
   /// An agent is printed when it has a name, a company name, or HasErrors is set. An agent flagged
   /// with errors but with no name still prints, and its empty required rows show the "[Missing]"
   /// marker.
   /// </summary>
   public static bool ShouldPrint(this Agent agent)
   {
      return agent.Name != null || agent.CompanyName != null || agent.HasErrors;
   }
}
