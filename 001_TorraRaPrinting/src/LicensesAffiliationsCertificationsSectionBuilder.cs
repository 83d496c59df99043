/*
 * Prints an inspector profile table for the first inspector and, if present, the peer reviewer.
 * Each entry holds an optional profile photo, the name, a signature, contact lines, bulleted
 * licence, certification and affiliation lists, and a grid of affiliate logos. Build lays out a
 * one- or three-column table (photo, gap, info). Every text item becomes a separate paragraph in
 * the info cell. AddBulletedItems writes a subheading plus bullets, and reports whether it printed
 * anything so the logo grid knows whether it still needs an "Affiliations:" caption. All sizes
 * come from the section settings or the fixed inch values in the fields.
 */
using System.Drawing.Imaging;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.DocumentObjectModel.Shapes;
using TorraRa.Model;
using TorraRa.Model.Printing;
using static TorraRa.Printing.ReportBuilder;
using Table = MigraDoc.DocumentObjectModel.Tables.Table;
using TextFormat = BriroZo.Printing.TextFormat;

namespace TorraRa.Printing;

public class LicensesAffiliationsCertificationsSectionBuilder(ReportBuilder ReportBuilder,
   LicensesAffiliationsCertificationsSection SectionInfo) : SectionBuilder(
      ReportBuilder,
      autoAddDefaultSectionFooter: true,
      autoAddToDocument: true)
{
   /// <summary>
   /// Fixed text formats: sizes are in inches, a null FontName or Color keeps the paragraph's
   /// value, and dark red marks the name, email and bullets.
   /// </summary>
   private TextFormat inspectorNameFormat = new TextFormat(
      FontName: null,
      FontSize: Unit.FromInch(0.25),
      Color: Colors.DarkRed,
      Bold: true,
      Italic: false,
      Underline: Underline.None
   );

   private TextFormat subHeadingFormat = new TextFormat(
      FontName: null,
      FontSize: Unit.FromInch(0.18),
      Color: null,
      Bold: true,
      Italic: false,
      Underline: Underline.None
   );

   private TextFormat inspectorPhoneNumbersFormat = new TextFormat(
      FontName: null,
      FontSize: Unit.FromInch(0.17),
      Color: null,
      Bold: false,
      Italic: false,
      Underline: Underline.None
   );

   private TextFormat inspectorEmailAddressFormat = new TextFormat(
      FontName: null,
      FontSize: Unit.FromInch(0.17),
      Color: Colors.DarkRed,
      Bold: false,
      Italic: false,
      Underline: Underline.None
   );

   private TextFormat bulletFormat = new TextFormat(
      FontName: null,
      FontSize: Unit.FromInch(0.14),
      Color: Colors.DarkRed,
      Bold: false,
      Italic: false,
      Underline: Underline.None
   );

   private TextFormat bulletTextFormat = new TextFormat(
      FontName: null,
      FontSize: Unit.FromInch(0.16),
      Color: null,
      Bold: false,
      Italic: false,
      Underline: Underline.None
   );

   /// <summary>
   /// Layout measurements taken from the section settings, converted from their Inches values into
   /// MigraDoc units.
   /// </summary>
   private Unit profilePhotoWidth = Unit.FromInch(SectionInfo.ProfilePhotoWidth.Inches);
   private Unit profilePhotoGap = Unit.FromInch(SectionInfo.ProfilePhotoGap.Inches);
   private Unit signatureWidth = Unit.FromInch(SectionInfo.SignatureWidth.Inches);
   private Unit signatureHeight = Unit.FromInch(SectionInfo.SignatureHeight.Inches);
   private Unit inspectorGap = Unit.FromInch(SectionInfo.InspectorGap.Inches);
   private Unit aboveSubheadingGap = Unit.FromInch(0.1);
   private Unit belowSubheadingGap = Unit.FromInch(0.05);    
   
   public override void Build()
   {
      AddSectionHeader(SectionInfo.Heading, hiddenOnPage: false);

      var info = ReportBuilder.Report.GeneralInfo;

      var firstInspector = info.InspectedBy;

      // With no inspector there is nothing to lay out, so a missing-text message replaces the
      // whole table.
      if (firstInspector == null)
      {
         Section.BuildParagraph().AddMissingTextMessage("Inspected By", null);
         return;
      }
      
      var peerReviewer = info.PeerReviewedBy;

      var inspectorList = new List<Inspector>([firstInspector]);
      
      if (peerReviewer != null)
      {
         inspectorList.Add(peerReviewer);
      }

      // The photo column is reserved only when photos are enabled and at least one inspector has a
      // photo. An inspector without a photo then leaves that cell blank.
      var addProfilePhoto = SectionInfo.PrintInspectorPhoto && inspectorList.Any(inspector => inspector.ProfilePhoto != null);

      // The -1 values are placeholders; both branches below overwrite them with real column
      // indexes.
      int profilePhotoColumn = -1;
      int infoColumn = -1;

      var table = Section.AddTable();
      
      // For example, with 6.5in content, a 1.5in photo and a 0.25in gap, the info column is
      // 4.75in. Without photos it takes the full 6.5in.
      var infoWidth = addProfilePhoto ? ContentWidth - profilePhotoWidth - profilePhotoGap : ContentWidth;
      
      if (addProfilePhoto)
      {
         var profilePhotoTableColumn = table.AddColumn(profilePhotoWidth);
         table.AddColumn(profilePhotoGap);
         var infoTableColumn = table.AddColumn(infoWidth);

         profilePhotoColumn = table.Columns.IndexOf(profilePhotoTableColumn);
         infoColumn = table.Columns.IndexOf(infoTableColumn);
      }
      else
      {
         var infoTableColumn = table.AddColumn(infoWidth);

         infoColumn = table.Columns.IndexOf(infoTableColumn);
      }

      foreach (var (index, inspector) in inspectorList.Enumerated())
      {
         // A fixed-height empty row separates consecutive inspectors. The first inspector gets
         // none.
         if (index != 0)
         {
            var rowBetween = table.AddRow();

            rowBetween.Height = inspectorGap;
            rowBetween.HeightRule = RowHeightRule.Exactly;
         }

         var row = table.AddRow();

         if (addProfilePhoto)
         {
            var photo = inspector.ProfilePhoto;

            if (photo != null)
            {
               var cell = row.Cells[profilePhotoColumn];
               // The photo fills the column width, with a 1-point outline.
               cell.AddImage(photo, profilePhotoWidth, null, default, ImageFormat.Jpeg).LineFormat.Width = Unit.FromPoint(1);
            }
         }

         var infoCell = row.Cells[infoColumn];
         // The name is required, so an absent name is flagged under the "Inspector Name" label.
         // The optional items below are added only when non-null.
         infoCell
            .BuildParagraph()
            .AddRequiredText(inspector.Name, "Inspector Name", inspectorNameFormat)
            .RemoveSpacing();
         
         var signatureImage = inspector.SignatureImage;

         if (signatureImage != null)
         {
            infoCell
               .BuildParagraph()
               .AddImage(signatureImage, availableWidth: signatureWidth, availableHeight: signatureHeight)
               .RemoveSpacing();
         }

         var phoneNumber = inspector.PhoneNumbers;
         
         if (phoneNumber != null)
         {
            infoCell
               .BuildParagraph()
               .AddText(phoneNumber, inspectorPhoneNumbersFormat)
               .RemoveSpacing();
         }

         var emailAddress = inspector.EmailAddresses;
         
         if (emailAddress != null)
         {
            infoCell
               .BuildParagraph()
               .AddText(emailAddress, inspectorEmailAddressFormat)
               .RemoveSpacing();
         }

         // A null field becomes an empty list, which makes AddBulletedItems print nothing,
         // including no caption.
         var licenses = inspector.Licenses?.AsLines() ?? [];

         AddBulletedItems("Licenses:", licenses, () => infoCell.BuildParagraph());
         
         var certifications = inspector.Certifications?.AsLines() ?? [];

         AddBulletedItems("Certifications:", certifications, () => infoCell.BuildParagraph());
         
         var affiliations = inspector.Affiliations?.AsLines() ?? [];

         // The return value records whether "Affiliations:" was already printed, so the logo grid
         // does not print the caption twice.
         var affiliationCaptionPrinted = AddBulletedItems("Affiliations:", affiliations, () => infoCell.BuildParagraph());

         if (inspector.AffiliateLogos.Count > 0)
         {
            if (!affiliationCaptionPrinted)
            {
               infoCell.BuildParagraph().AddText("Affiliations:", subHeadingFormat).SetSpacing(aboveSubheadingGap, belowSubheadingGap);
            }

            var textFrame = infoCell.AddTextFrame();
            
            var logoTable = textFrame.AddTable();
            
            // Logos directly below affiliation bullets get extra top margin. When the caption was
            // printed just above, its own bottom spacing applies instead.
            if (affiliationCaptionPrinted)
            {
               textFrame.MarginTop = aboveSubheadingGap;
            }
            
            var logosPerRow = SectionInfo.AffiliateLogosPerRow;
            
            // Columns split the info width evenly. For example, 4.75in with 5 logos per row gives
            // 0.95in columns, and each row is made that tall so every cell is square.
            var logoColumnWidth = infoWidth / logosPerRow;

            for (var columnIndex = 0; columnIndex < logosPerRow; columnIndex++)
            {
               logoTable.AddColumn(logoColumnWidth).Format.Alignment = ParagraphAlignment.Center;
            }

            Row logoRow;

            logoRow = logoTable.AddRow();
            logoRow.Height = logoColumnWidth;
            logoRow.VerticalAlignment = VerticalAlignment.Center;
            
            foreach (var (logoIndex, logo) in inspector.AffiliateLogos.Enumerated())
            {
               // The logo index picks the column and starts a new row whenever it wraps. With 5
               // per row, logo 7 goes to column 2 of the second row, which was created when index
               // 5 arrived.
               var logoColumn = logoIndex % logosPerRow;
               if (logoIndex != 0 && logoColumn == 0)
               {
                  logoRow = logoTable.AddRow();
                  logoRow.Height = logoColumnWidth;
                  logoRow.VerticalAlignment = VerticalAlignment.Center;
               }

               // Each logo is resampled to fit a square 95% of the cell size, leaving a small
               // margin inside each cell.
               var width = logoColumnWidth * 0.95;
               var sizedLogo = MigraDocImageUtil.ResampleImage(logo, availableWidth: width, availableHeight: width);

               logoRow.Cells[logoColumn]
                  .BuildParagraph()
                  .Format(f => f.Alignment = ParagraphAlignment.Center)
                  .RemoveSpacing()
                  .AddImage(sizedLogo);
            }

            // The frame height is set to the summed row heights. For example, two rows of 0.95in
            // give 1.9in, so the frame covers the whole grid.
            textFrame.Height = Unit.FromInch(logoTable.Rows.OfType<Row>().Sum(r => r.Height.Inch));
         }
      }
   }

   /// <summary>
   /// Writes a subheading and one bulleted paragraph per item, each from a new paragraph produced
   /// by the factory. Returns false and writes nothing when the list is empty, and true otherwise.
   /// </summary>
   private bool AddBulletedItems(string caption, IReadOnlyList<string> items, Func<ParagraphBuilder> paragraphBuilder)
   {
      if (items.Count == 0)
      {
         return false;
      }
      
      paragraphBuilder().AddText(caption, subHeadingFormat).SetSpacing(aboveSubheadingGap, belowSubheadingGap);

      foreach (var item in items)
      {
         paragraphBuilder()
            .Style(ReportBuilder.Styles.BulletedList)
            .AddBullet(bulletFormat)
            .AddTab(1)
            .AddText(item, bulletTextFormat);
      }
      
      return true;
   }
}
