/*
 * Makes Name and CompanyName conditionally required: once any agent field has content, or
 * PresentAtInspection is true, both must be non-blank. Every generated property-change hook calls
 * ValidateRequiredFields, which re-runs validation on both required properties so their errors
 * appear or clear together. The two custom validators read the whole Agent from the validation
 * context and defer to ShouldValidate to decide whether a blank value is an error.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;

namespace TorraRa.Model;

public partial class Agent : ObservableAutoValidator
{
    private void ValidateRequiredFields()
    {
        // Re-validate peer properties so all errors update at once when any field changes
        ValidateProperty(Name, nameof(Name));
        ValidateProperty(CompanyName, nameof(CompanyName));
    }

    /// <summary>
    /// Whitespace-only strings count as empty, so an agent whose strings are all blank and
    /// PresentAtInspection false has no required fields. Example: only PhoneNumbers set to "555"
    /// makes this true, so a blank Name then fails validation.
    /// </summary>
    private static bool ShouldValidate(Agent agent) => !string.IsNullOrWhiteSpace(agent.Name) ||
                                               !string.IsNullOrWhiteSpace(agent.CompanyName) ||
                                               agent.PresentAtInspection ||
                                               !string.IsNullOrWhiteSpace(agent.PhoneNumbers) ||
                                               !string.IsNullOrWhiteSpace(agent.EmailAddresses) ||
                                               !string.IsNullOrWhiteSpace(agent.CompanyAddress) ||
                                               !string.IsNullOrWhiteSpace(agent.CompanyWebSite);

    [CustomValidation(typeof(Agent), nameof(ValidateName))]
    [ObservableProperty] private string name;

    public static System.ComponentModel.DataAnnotations.ValidationResult? ValidateName(string? name, System.ComponentModel.DataAnnotations.ValidationContext context)
    {
        // The whole instance is needed because the rule depends on sibling fields, not just the
        // value being validated.
        var agent = (Agent)context.ObjectInstance;
        if (ShouldValidate(agent) && string.IsNullOrWhiteSpace(name))
            return new System.ComponentModel.DataAnnotations.ValidationResult("Name is required when any agent information is provided.");
        return System.ComponentModel.DataAnnotations.ValidationResult.Success;
    }

    [CustomValidation(typeof(Agent), nameof(ValidateCompanyName))]
    [Display(Name = "Company Name")]
    [ObservableProperty] private string companyName;

    public static System.ComponentModel.DataAnnotations.ValidationResult? ValidateCompanyName(string? companyName, System.ComponentModel.DataAnnotations.ValidationContext context)
    {
        var agent = (Agent)context.ObjectInstance;
        if (ShouldValidate(agent) && string.IsNullOrWhiteSpace(companyName))
            return new System.ComponentModel.DataAnnotations.ValidationResult("Company Name is required when any agent information is provided.");
        return System.ComponentModel.DataAnnotations.ValidationResult.Success;
    }

    /// <summary>
    /// These fields carry no validator of their own, but their change hooks below still matter
    /// because they switch the requirement on or off.
    /// </summary>
    [ObservableProperty] private bool presentAtInspection;

    [ObservableProperty] private string phoneNumbers;

    [ObservableProperty] private string emailAddresses;

    [ObservableProperty] private string companyAddress;

    [ObservableProperty] private string companyWebSite;

    /// <summary>
    /// Changing either required field also re-validates the other, so both error messages stay
    /// consistent.
    /// </summary>
    partial void OnNameChanged(string value) => ValidateRequiredFields();

    partial void OnCompanyNameChanged(string value) => ValidateRequiredFields();

    partial void OnPresentAtInspectionChanged(bool value) => ValidateRequiredFields();

    partial void OnPhoneNumbersChanged(string value) => ValidateRequiredFields();

    partial void OnEmailAddressesChanged(string value) => ValidateRequiredFields();

    partial void OnCompanyAddressChanged(string value) => ValidateRequiredFields();

    partial void OnCompanyWebSiteChanged(string value) => ValidateRequiredFields();
}
