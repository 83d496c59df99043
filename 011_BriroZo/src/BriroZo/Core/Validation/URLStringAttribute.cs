/*
 * Validates that a string property holds an http or https URL; null passes unless the attribute
 * was built with IsRequired true, and non-string values fail.
 */
using System.ComponentModel.DataAnnotations;

namespace BriroZo.Core.Validation;

public class URLStringAttribute : ValidationAttribute
{
	public URLStringAttribute(bool IsRequired = false)
	{
		_isRequired = IsRequired;
	}

	private static HashSet<string> _allowedSchemes = new HashSet<string>(
		new[] {Uri.UriSchemeHttp, Uri.UriSchemeHttps}, StringComparer.OrdinalIgnoreCase);

	private bool _isRequired;
	 
	protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
	{
		if (value == null)
			return _isRequired
				? new ValidationResult($"{validationContext.DisplayName} is required")
				: ValidationResult.Success;

		if (value is not string displayName)
			return new ValidationResult($"{validationContext.DisplayName} is not a string");


		if (!Uri.TryCreate(displayName, UriKind.Absolute, out var url) &&
		    !Uri.TryCreate($"http://{displayName}", UriKind.Absolute, out url))
		{
			return new ValidationResult($"{validationContext.DisplayName} is not a valid URL");
		}

		// The set ignores case; text rejected here parsed on the first try with another scheme,
		// such as ftp.
		if (!_allowedSchemes.Contains(url.Scheme))
			return new ValidationResult($"{validationContext.DisplayName} only supports http: or https: schemes");

		return ValidationResult.Success;
	}
}
