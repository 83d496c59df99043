/*
 * Validation attribute that accepts only Uri values, requiring a scheme listed in AllowedSchemes
 * and, when set, HTTPS and a specific port; null fails.
 */
using System.ComponentModel.DataAnnotations;

namespace BriroZo.Core.Validation;

public class DoubleValidationAttribute : ValidationAttribute
{
	public int? RequiredPort { get; set; }
	public bool RequireHttps { get; set; }
	public string[] AllowedSchemes { get; set; } = ["http", "https"];

	protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
	{
		if (value == null)
			return new ValidationResult("URL is required");

		if (value is not Uri url)
			return new ValidationResult("Invalid URL format");

		// Array Contains compares case-sensitively against the lowercase Uri.Scheme, so schemes
		// listed here need to be lowercase.
		if (!AllowedSchemes.Contains(url.Scheme))
			return new ValidationResult(
				$"URL must use one of these schemes: {string.Join(", ", AllowedSchemes)}");

		if (RequireHttps && url.Scheme != Uri.UriSchemeHttps)
			return new ValidationResult("URL must use HTTPS");

		// Port falls back to the scheme default when the URI names none, e.g. 443 for https.
		if (RequiredPort.HasValue && url.Port != RequiredPort.Value)
			return new ValidationResult($"URL must use port {RequiredPort.Value}");

		return ValidationResult.Success!;
	}
}
