/*
 * Holds the printable cover page settings: title, ownership notice, footer text and the heights of
 * the logo and cover photo. The text setters trim their input and store blank text as null, so
 * Title then reads back the default title while the notice and footer read as null. Both image
 * heights are checked against the 0.5 to 4 inch range before they are stored, and the nested
 * Generator creates a section with all defaults.
 */
using BriroZo.Core.Json;

namespace TorraRa.Model.Printing;

[TypePersistenceKey("coverPage")]
public sealed class CoverPageSection : ReportSectionInfo
{
	public static readonly string DefaultDisplayName = "Cover Page";

	public static readonly string DefaultTitle = "CONFIDENTIAL INSPECTION REPORT";
	public static readonly string DefaultPropertyOfText = "This report is the exclusive property of the inspection company and the client whose name appears herewith. Its use in part or whole by any unauthorized persons, including in third party transactions is strictly prohibited.";
	public static readonly string DefaultFooterText = "This report has been produced in accordance with our signed contract and is subject to the terms and conditions agreed upon therein. All printed comments and the opinions expressed herein are those of the Inspection Company.";

	public static readonly double DefaultLogoHeightInches = 1;
	public static readonly double DefaultCoverPhotoHeightInches = 3;
	public static readonly double MinimumImageHeightInches = 0.5;
	public static readonly double MaximumImageHeightInches = 4;

	/// <summary>
	/// Null arguments take the defaults, but text that trims to empty is still stored as null by
	/// the setters.
	/// </summary>
	public CoverPageSection(string? title = default, string? propertyOfMessage = default, string? footerText = default)
	{
		Title = title ?? DefaultTitle;
		PropertyOfText = propertyOfMessage ?? DefaultPropertyOfText;
		FooterText = footerText ?? DefaultFooterText;
	}

	public sealed class Generator : ReportSectionGenerator<CoverPageSection>
	{
		public Generator(ReportSectionGeneratorManager manager) : base(manager) { }

		public override string DisplayName => DefaultDisplayName;

		protected override ReportSectionInfo GenerateSection() => new CoverPageSection();
	}

	public override string DisplayName => DefaultDisplayName;


	public string Title
	{
		get => GetProperty<string>() ?? DefaultTitle;
		set => SetProperty(value?.TrimToNull());
	}

	public string? PropertyOfText
	{
		get => GetProperty<string>();
		set => SetProperty(value?.TrimToNull());
	}

	public string? FooterText
	{
		get => GetProperty<string>();
		set => SetProperty(value?.TrimToNull());
	}

	public double LogoHeightInches
	{
		get => GetProperty(DefaultLogoHeightInches);
		set
		{
			EnsureValidImageHeight(value);
			SetProperty(value);
		}
	}

	public double CoverPhotoHeightInches
	{
		get => GetProperty(DefaultCoverPhotoHeightInches);
		set
		{
			EnsureValidImageHeight(value);
			SetProperty(value);
		}
	}


	/// <summary>
	/// The negated check also rejects NaN, because every comparison with NaN is false; for example
	/// 0.4 and 4.5 throw, while 0.5 and 4 pass.
	/// </summary>
	private static void EnsureValidImageHeight(double heightInches)
	{
		if (!(heightInches >= MinimumImageHeightInches && heightInches <= MaximumImageHeightInches))
		{
			var message = $"The height must be between {MinimumImageHeightInches} and {MaximumImageHeightInches} inches.";
			throw new ArgumentOutOfRangeException(nameof(heightInches), message);
		}
	}
}
