/*
 * Holds an agent's contact and company details and enforces one conditional rule: Name and Company
 * Name are required once any of the seven properties carries information. Each property is
 * generated by the toolkit's ObservableProperty attribute. Each change hook revalidates both
 * required fields, since a change anywhere can switch the rule on or off. The two static
 * validators apply the rule through ShouldValidate, reading the agent from the validation context.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;

namespace TorraRa.Model;

public partial class Agent : ObservableAutoValidator
{
    [ObservableProperty, CustomValidation(typeof(Agent), nameof(ValidateName))]
    private string? name;

    [ObservableProperty, CustomValidation(typeof(Agent), nameof(ValidateCompanyName)), Display(Name = "Company Name")]
    private string? companyName;

    [ObservableProperty]
    private bool presentAtInspection;

    [ObservableProperty]
    private string? phoneNumbers;

    [ObservableProperty]
    private string? emailAddresses;

    [ObservableProperty]
    private string? companyAddress;

    [ObservableProperty]
    private string? companyWebSite;

    /// <summary>
    /// Revalidates both names together so that their errors appear or clear when any other property
    /// changes, not only when a name itself is edited.
    /// </summary>
    private void ValidateRequiredFields()
    {
        ValidateProperty(Name, nameof(Name));
        ValidateProperty(CompanyName, nameof(CompanyName));
    }

    /// <summary>
    /// Whitespace-only text counts as empty, and PresentAtInspection being true is enough on its
    /// own. For example, an agent with only EmailAddresses set returns true, so both names become
    /// required.
    /// </summary>
    private static bool ShouldValidate(Agent agent)
    {
        return !string.IsNullOrWhiteSpace(agent.Name)
               || agent.PresentAtInspection
               || !string.IsNullOrWhiteSpace(agent.PhoneNumbers)
               || !string.IsNullOrWhiteSpace(agent.EmailAddresses)
               || !string.IsNullOrWhiteSpace(agent.CompanyName)
               || !string.IsNullOrWhiteSpace(agent.CompanyAddress)
               || !string.IsNullOrWhiteSpace(agent.CompanyWebSite);
    }

    /// <summary>
    /// The context's ObjectInstance must be an Agent, because the cast throws otherwise. A blank
    /// name fails only when ShouldValidate is true, so an entirely empty agent passes.
    /// </summary>
    public static ValidationResult? ValidateName(string? name, ValidationContext context)
    {
        return ShouldValidate((Agent)context.ObjectInstance) && string.IsNullOrWhiteSpace(name)
            ? new("Name is required when any agent information is provided.")
            : ValidationResult.Success;
    }

    public static ValidationResult? ValidateCompanyName(string? companyName, ValidationContext context)
    {
        return ShouldValidate((Agent)context.ObjectInstance) && string.IsNullOrWhiteSpace(companyName)
            ? new("Company Name is required when any agent information is provided.")
            : ValidationResult.Success;
    }

    partial void OnNameChanged(string? value) => ValidateRequiredFields();
    partial void OnCompanyNameChanged(string? value) => ValidateRequiredFields();
    partial void OnPresentAtInspectionChanged(bool value) => ValidateRequiredFields();
    partial void OnPhoneNumbersChanged(string? value) => ValidateRequiredFields();
    partial void OnEmailAddressesChanged(string? value) => ValidateRequiredFields();
    partial void OnCompanyAddressChanged(string? value) => ValidateRequiredFields();
    partial void OnCompanyWebSiteChanged(string? value) => ValidateRequiredFields();
}
