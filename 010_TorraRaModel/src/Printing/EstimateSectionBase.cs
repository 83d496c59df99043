/*
 * Shared settings for estimate and proposal sections: a heading that falls back to the subclass
 * default when it is unset or blank, narrative numbering that is on by default, and an optional
 * disclaimer.
 */
using BriroZo.Core;

namespace TorraRa.Model.Printing;

public abstract class EstimateSectionBase : ReportSectionInfo
{
	public abstract bool IsProposal { get; }

	protected abstract string DefaultHeading { get; }

	public string Heading
	{
		get => GetProperty<string>() ?? DefaultHeading;
		set => SetProperty(value?.TrimToNull());
	}

	public bool ShowNarrativeNumbers
	{
		get => GetProperty(true);
		set => SetProperty(value);
	}

	public string? Disclaimer
	{
		get => GetProperty<string>();
		set => SetProperty(value?.TrimToNull());
	}

	public static string? GetAddConflictMessage(ReportSectionCollection reportSections, bool isProposal)
	{
		// Only a section of the other kind conflicts; for example, adding a proposal (isProposal
		// true) to a preset that holds an estimate returns the message, while adding a second
		// estimate returns null.
		if (reportSections.OfType<EstimateSectionBase>().Any(section => section.IsProposal != isProposal))
		{
			string sectionsAlreadyOnPreset = isProposal ? "an Estimate" : "a Proposal";
			string sectionToBeAdded = isProposal ? "a Proposal" : "an Estimate";

			string message =
@$"This print preset already has {sectionsAlreadyOnPreset} section. A preset can have an Estimate section or a Proposal section, but not both.

To add {sectionToBeAdded} section, remove {sectionsAlreadyOnPreset} section first, or use a separate preset.";

			return message;
		}
		else
		{
			return null;
		}

	}

	/// <summary>
	/// Outside a report every section applies; inside a report, only the section whose kind matches
	/// the report's estimate applies.
	/// </summary>
	public bool IsUsedBy(Context context) => context is not Report report || report.Estimate.IsProposal == IsProposal;
}
