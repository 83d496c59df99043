/*
 * Describes the report's cover page as a persisted section with a title, an ownership notice and a
 * footer, each seeded from a public default. The constructor stores the default for any argument
 * left null, and the nested Generator builds an all-default instance to add to a print
 * configuration's section list.
 */
using BriroZo.Core.Json;
using BriroZo.Core;

namespace TorraRa.Model.Printing;

[TypePersistenceKey( "coverPage" )]
public sealed class CoverPageSection : ReportSectionInfo
{
    /// <summary>
    /// Fixed name used both by the section and by its Generator, whatever the title says.
    /// </summary>
    public static readonly string DefaultDisplayName = "Cover Page";
    public static readonly string DefaultTitle = "CONFIDENTIAL INSPECTION REPORT";

    public static readonly string DefaultPropertyOfText = "This report is the exclusive property of the inspection company " +
                                                          "and the client whose name appears herewith. Its use in part or whole by " +
                                                          "any unauthorized persons, including in third party transactions is strictly prohibited.";

    public static readonly string DefaultFooterText = "This report has been produced in accordance with our signed contract and is subject to " +
                                                      "the terms and conditions agreed upon therein. All printed comments and the opinions expressed " +
                                                      "herein are those of the Inspection Company.";


    /// <summary>
    /// A null argument takes the matching default, so new CoverPageSection() stores all three
    /// default texts; a given string, even a blank one, goes through the property setter instead.
    /// </summary>
    public CoverPageSection( string? title = null, string? propertyOfMessage = null, string? footerText = null ) 
    {
        Title = title ?? DefaultTitle;
        PropertyOfText = propertyOfMessage ?? DefaultPropertyOfText;
        FooterText = footerText ?? DefaultFooterText;
    }

    public override string DisplayName => DefaultDisplayName;

    public string Title
    {
        // Only Title falls back to DefaultTitle when nothing is stored; PropertyOfText and
        // FooterText return whatever is stored, null included, so a cleared notice stays cleared.
        get => GetProperty<string>() ?? DefaultTitle;
        set => SetProperty( value.TrimToNull() );
    }


    public string? PropertyOfText
    {
        get => GetProperty<string?>();
        set => SetProperty( value?.TrimToNull() );
    }

    public string? FooterText
    {
        get => GetProperty<string?>();
        set => SetProperty( value?.TrimToNull() );
    }

    public sealed class Generator( ReportSectionGeneratorManager manager ) : ReportSectionGenerator<CoverPageSection>( manager )
    {
        public override string DisplayName => DefaultDisplayName;

        protected override ReportSectionInfo GenerateSection()
        {
            // The parameterless constructor stores the defaults, and with SupportsMultiple left
            // false only one cover page can be added.
            return new CoverPageSection();
        }
    }
}
